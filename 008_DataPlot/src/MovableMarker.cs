/*
 * Base state for movable markers: a shown flag and a lock index, where any negative index means
 * unlocked and the default is -1.
 */
using System.Runtime.InteropServices;

namespace DataPlot
{
	public class MovableMarker
	{
		protected bool m_on;


		protected int m_lockedTo;

		public MovableMarker()
		{
			m_on = false;
			m_lockedTo = -1;
		}

		public bool Show
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return m_on;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				m_on = value;
				// Hiding a marker also drops its lock.
				if (!value)
				{
					m_lockedTo = -1;
				}
			}
		}
		
		public bool IsLocked
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				int result;
				// LockTo with a negative value therefore also leaves the marker unlocked.
				if (m_lockedTo < 0)
				{
					result = 0;
				}
				else
				{
					result = 1;
				}
				return result != 0;
			}
		}
		
		public int LockedTo
		{
			get
			{
				return m_lockedTo;
			}
		}
		
		public void LockTo(int otherBar)
		{
			m_lockedTo = otherBar;
		}
		
		public void Unlock()
		{
			m_lockedTo = -1;
		}
		
		[return: MarshalAs(UnmanagedType.U1)]
		protected bool IsNotComparable(double value)
		{
			int result;
			// NaN and both infinities count as not comparable; LevelMarker checks values with this
			// before storing them.
			if (!double.IsNaN(value) && !double.IsInfinity(value))
			{
				result = 0;
			}
			else
			{
				result = 1;
			}
			return result != 0;
		}
	}
}
