namespace DataPlot
{
	/// <summary>
	/// A marker with two values, one per axis. A callback reports both values whenever either one
	/// changes.
	/// </summary>
	public class LevelMarker:MovableMarker
	{
		public MovableLevelMarkerValueChanged OnLevelMarkerValueChanged;
		//m_value[0] - first value of the marker
		//m_value[1] - second value of the marker
		private double[] m_value;

		//copy constructor
		public LevelMarker(LevelMarker other)
		{
			double[] values = new double[2];//typed double array
			m_value = values;
			values[0] = other.m_value[0];
			m_value[1] = other.m_value[1];
			m_on = other.m_on;//copies the on/off state of the marker
			m_lockedTo = other.m_lockedTo;
		}
		//default constructor
		public LevelMarker()
		{
			m_value = new double[2];
		}
		public double Value1
		{
			get
			{
				return m_value[0];
			}
		}
		public double Value2
		{
			get
			{
				return m_value[1];
			}
		}
		//enable marker and (conditionally) move it
		public void EnableAt(double value1, double value2)
		{
			//toggle on=True
			m_on = true;
			//checks to see if they are Infinity or NotANumber
			if (!IsNotComparable(value1))
			{
				if (!IsNotComparable(value2))
				{
					//these pull the value off the array
					double[] values = m_value;
					// The callback fires once, after both values are stored, and only if at least
					// one of them differed.
					if (value1 != values[0] || value2 != values[1])
					{
						values[0] = value1;
						m_value[1] = value2;
						if (OnLevelMarkerValueChanged != null)
						{
							//these are the new values
							double[] values2 = m_value;
							OnLevelMarkerValueChanged(values2[0], values2[1]);
						}
					}
				}
			}
		}
		//enable and move a single dimension of the level marker
		public void EnableAt(double value, int axis)
		{
			m_on = true;
			if (value != m_value[axis] && !IsNotComparable(value))
			{
				//set to active
				m_on = true;
				//stores the value at the index of the axis
				m_value[axis] = value;
				if (OnLevelMarkerValueChanged != null)
				{
					double[] arr = m_value;
					OnLevelMarkerValueChanged(arr[0], arr[1]);
				}
			}
		}
		//moves a single dimension of the level marker
		public void MoveTo(double value, int axis)
		{
			EnableAt(value, axis);
		}
	}
}
