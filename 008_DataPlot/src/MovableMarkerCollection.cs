using System;
using System.Runtime.InteropServices;
namespace DataPlot
{
	//movableMarkerCollection's are like arrays for marker objects
	public abstract class MovableMarkerCollection
	{
		protected MovableMarker[] m_marker;

		//
		// standard Line/Level Marker Collection implementation
		//
		// default constructor
		public MovableMarkerCollection()
		{
		}
		//IsAnyEnabled returns true if at least one marker is shown
		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool IsAnyEnabled()
		{
			checked
			{
				// Stops at the first shown marker. An empty collection returns false.
				for (int num = 0; num <= m_marker.Length - 1; num++)
				{
					//checks the property "Show" of each marker
					if (m_marker[num].Show)
					{
						return true;
					}
				}
				return false;
			}
		}
		//returns true if every marker is shown
		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool AreAllEnabled()
		{
			checked
			{
				// An empty collection returns true, because no marker is hidden.
				for (int num = 0; num <= m_marker.Length - 1; num++)
				{
					if (!m_marker[num].Show)
					{
						return false;
					}
				}
				return true;
			}
		}
		// returns the number of markers that are shown
		public virtual int NumberOfEnabledMarkers()
		{
			int num = 0;
			checked
			{
				MovableMarker[] array = m_marker;
				for (int i = 0; i <= array.Length - 1; i++)
				{
					if (array[i].Show)
					{
						num++;
					}
				}
				return num;
			}
		}
		//returns the number of markers in the collection
		public virtual int Count()
		{
			return m_marker.Length;
		}
		//
		//returns the marker at its current index
		public MovableMarker GetElementAt(int idx)
		{
			// Both negative indices and indices past the end throw, and the message includes the
			// index and the count.
			if (idx >= 0 && idx < Count())
			{
				return m_marker[idx];
			}
			throw new IndexOutOfRangeException(string.Format("Attempted to get marker {0:D} out of a collection of {1:D} markers.", idx, Count()));
		}
	}
}
