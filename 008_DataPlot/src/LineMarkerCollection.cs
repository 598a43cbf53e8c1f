/*
 * Array-backed collection of LineMarker objects built on MovableMarkerCollection, which supplies
 * the enabled-marker checks and counts used here. Every constructor fills each slot with a marker,
 * either fresh, copied one by one from another collection, or two by default. Indexing casts
 * stored markers back to LineMarker.
 */
using System;
using System.Runtime.CompilerServices;

namespace DataPlot
{
	public class LineMarkerCollection:MovableMarkerCollection
	{
		//copy constructor
		public LineMarkerCollection(LineMarkerCollection other)
		{
			m_marker = new LineMarker[other.Count()];
			int num = 0;
			checked
			{
				if (0 < other.Count())
				{
					do
					{
						// Each copy is a new LineMarker, so the two collections share no marker
						// objects; the LineMarker copy constructor does not carry over the change
						// callback.
						m_marker[num] = new LineMarker(other.op_Subscript(num));
						num++;
					}
					while (num < other.Count());
				}
			}
		}
		// constructor with number of markers as a parameter
		public LineMarkerCollection(int numberOfMarkers)
		{
			m_marker = new LineMarker[numberOfMarkers];
			int num = 0;
			checked
			{
				if (0 < numberOfMarkers)
				{
					do
					{
						m_marker[num] = new LineMarker();
						num++;
					}
					while (num < numberOfMarkers);
				}
			}
		}
		//default constructor
		public LineMarkerCollection()
		{
			m_marker = new LineMarker[2];
			int num = 0;
			checked
			{
				do
				{
					m_marker[num] = new LineMarker();
					num++;
				}
				while (num < 2);
			}
		}
		public LineMarker this[int idx]
		{
			get { return op_Subscript(idx); }
		}
		[SpecialName]
		public LineMarker op_Subscript(int idx)
		{
			int count;
			checked
			{
				MovableMarker[] markers = m_marker;
				int num = markers.Length;
				// Only the upper bound is tested; a negative idx reaches the array access, which
				// throws its own IndexOutOfRangeException.
				if (idx < num)
				{
					return (LineMarker)markers[idx];
				}
				count = num;
			}
			throw new IndexOutOfRangeException(string.Format("Tried to retrieve LineMarker index {0:D} out of {1:D}, index out of bounds!", idx, count));
		}
		public LineMarkerCollection GetEnabledMarkers()
		{
			LineMarkerCollection result;
			if (!IsAnyEnabled())
			{
				result = null;
			}
			else
			{
				int num = 0;
				LineMarkerCollection markersCollection = new LineMarkerCollection(NumberOfEnabledMarkers());
				int i = 0;
				while (i <= m_marker.Length - 1)
				{
					checked
					{
						if (m_marker[i].Show)
						{
							// The result holds the same marker objects, not copies; for example,
							// shown flags true, false, true give a two-slot collection holding
							// markers 0 and 2.
							markersCollection.m_marker[num] = (LineMarker)m_marker[i];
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
