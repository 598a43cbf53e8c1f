using System;
using System.Runtime.CompilerServices;

namespace DataPlot
{
	/// <summary>
	/// A marker on a single axis, with a position and a separate value. Only position changes raise
	/// the callback.
	/// </summary>
	public class LineMarker:MovableMarker
	{
		public MovableLineMarkerValueChanged OnLineMarkerValueChanged;
		//sets/gets the position of the marker
		private double	m_position;
		//gets the value of the marker
		private double	m_value;

		/// <summary>
		/// Copies the position, value, shown state and lock, but not the callback. The copy
		/// therefore raises no events until a handler is attached.
		/// </summary>
		public LineMarker(LineMarker other)
		{
			m_position = other.m_position;
			m_value = other.m_value;
			m_on = other.m_on;
			m_lockedTo = other.m_lockedTo;
		}
		public LineMarker()
		{
			m_position = 0.0;
			m_value = 0.0;
		}
		public double Position
		{
			set
			{
				//assigns the marker position to true position
				if (m_position != value)
				{
					m_position = value;
					//here we invoke the OnLineMarkerValueChanged call back function
					if (OnLineMarkerValueChanged != null)
					{
						OnLineMarkerValueChanged(value);
					}
				}
			}
			get 
			{
				return m_position;
			}
		}
		public double Value
		{
			get 
			{
				return m_value;
			}
			set
			{
				// Setting the value never raises the callback.
				m_value = value;
			}
		}
		/// <summary>
		/// Shows the marker before moving it, so a handler already sees the marker as shown.
		/// </summary>
		public void EnableAt(double position)
		{
			m_on = true;
			//sets the position of the line marker
			Position = position;
		}
		//moves the marker to that position
		public void MoveTo(double position)
		{
			m_on = true;
			//sets the position and calls the callbacks
			Position = position;
		}
	}
	/// <summary>
	/// A fixed-size array of LevelMarker objects. The default holds two markers.
	/// </summary>
	public class LevelMarkerCollection:MovableMarkerCollection
	{
		//copy constructor
		public LevelMarkerCollection(LevelMarkerCollection other)
		{
			// Each marker is deep-copied, so changing the copy does not affect the other
			// collection.
			m_marker = new LevelMarker[other.Count()];
			int num = 0;
			checked
			{
				if (0 < other.Count())
				{
					do
					{
						m_marker[num] = new LevelMarker(other.op_Subscript(num));
						num++;
					}
					while (num < other.Count());
				}
			}
		}
		// constructor with number of markers as a parameter
		public LevelMarkerCollection(int numberOfMarkers)
		{
			m_marker = new LevelMarker[numberOfMarkers];
			int num = 0;
			checked
			{
				if (0 < numberOfMarkers)
				{
					do
					{
						m_marker[num] = new LevelMarker();
						num++;
					}
					while (num < numberOfMarkers);
				}
			}
		}
		//default constructor just sets this to 2 values for the 2 markers that will be displayed
		public LevelMarkerCollection()
		{
			m_marker = new LevelMarker[2];
			int num = 0;
			checked
			{
				do
				{
					m_marker[num] = new LevelMarker();
					num++;
				}
				while (num < 2);
			}
		}
		public LevelMarker this[int idx]
		{
			get { return op_Subscript(idx); }
		}
		[SpecialName]
		public LevelMarker op_Subscript(int idx)
		{
			MovableMarker[] markers = m_marker;
			int count = markers.Length;
			// The unsigned comparison rejects negative indices as well as indices past the end.
			if ((uint)idx < (uint)count)
			{
				return (LevelMarker)markers[idx];
			}
			throw new IndexOutOfRangeException(string.Format("Tried to retrieve LevelMarker index {0:D} out of {1:D}, index out of bounds!", idx, count));
		}
		//returns a collection holding the enabled level markers
		public LevelMarkerCollection GetEnabledMarkers()
		{
			LevelMarkerCollection result;
			if (!IsAnyEnabled())
			{
				result = null;
			}
			else
			{
				int num = 0;
				LevelMarkerCollection markersCollection = new LevelMarkerCollection(NumberOfEnabledMarkers());
				int i = 0;
				while (i <= m_marker.Length - 1)
				{
					checked
					{
						if (m_marker[i].Show)
						{
							markersCollection.m_marker[num] = (LevelMarker)m_marker[i];
							num++;
						}
						i++;
					}
				}
				result = markersCollection;
			}
			return result;
		}
	}
}
