/*
 * Keeps fixed markers as five parallel public lists, where the entries at one index of position,
 * level, trace, axis and option together describe one marker. Add, RemoveAt, MakeFirst, Clear and
 * the sorts change all five lists in step, so these indices stay aligned, and Count reads the
 * position list. Move and UpdateLevel report an out-of-range index by returning 1 instead of
 * throwing, while RemoveAt and MakeFirst simply ignore it. Changing the x or y unit converts the
 * stored positions or levels from the old unit to the new one.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace FTSCommon {
    [AnalysisOutputClass("Fixed Markers")]
    public class FixedMarker : AnalysisData {
        public FixedMarker()
        {
            this.Description = "Fixed_Marker";
            // The capacity of 16 only presizes the lists; more markers still fit because List
            // grows as needed.
            this.position = new List<double>(16);
            this.level = new List<double>(16);
            this.trace = new List<int>(16);
            this.option = new List<uint>(16);
            this.axis = new List<ushort>(16);
        }
        
        /// <summary>
        /// A new marker is appended with level, axis and option all 0, so its level stays 0 until
        /// UpdateLevel sets it.
        /// </summary>
        public void Add(double position, int trace)
        {
            this.position.Add(position);
            this.level.Add(0.0);
            this.trace.Add(trace);
            this.axis.Add(0);
            this.option.Add(0);
        }
        
        /// <summary>
        /// Returns 0 on success and 1 when index is outside 0..Count-1. Only the position changes;
        /// the stored level is not recomputed here.
        /// </summary>
        public int Move(int index, double newPosition)
        {
            if ((index >= 0) && (index < position.Count)) {
				this.position[index] = newPosition;
                return 0;
            } else {
                return 1;
            }
        }
        
        /// <summary>
        /// Same contract as Move, with p as the marker index: 0 when written, 1 when out of range.
        /// </summary>
        public int UpdateLevel(int p, double level)
        {
            if ((p >= 0) && (p < this.level.Count)) {
				this.level[p] = level;
                return 0;
            } else {
                return 1;
            }
        }

		/// <summary>
		/// Empties all five lists, but the x and y units are kept.
		/// </summary>
		public override void Clear()
		{
			this.position.Clear();
			this.level.Clear();
			this.trace.Clear();
			this.option.Clear();
			this.axis.Clear();
		}

        /// <summary>
        /// A null unit, a unit that is not an x unit, or the current unit leaves everything
        /// unchanged. Otherwise each position is converted from the old unit to newUnit, using env.
        /// If a ConversionException ends the loop, the method returns before m_xAxisUnit is
        /// assigned, so the old unit stays. With no markers, the unit is simply adopted.
        /// </summary>
        public override void SetXAxisUnit(Unit newUnit, AtmosphericEnvironment env)
        {
            if (null != newUnit) {
                if( IsXAxisUnit(newUnit))
				{
				    if( newUnit != m_xAxisUnit )
				    {
					    {
						    try
                            {
                                for (int i = 0; i < Count; i++)
		                        {
		                            // m_xAxisUnit is not reassigned until after the loop, so every
		                            // position converts from the same old unit.
		                            Unit currentUnit = m_xAxisUnit;
                                    this.position[i] = newUnit.ConvertValueTo (this.position[i], currentUnit, env);
                                }
                            }
		                    catch(ConversionException) {
		                        return;
		                    }
						}
						// Reached only when every position has converted.
						this.m_xAxisUnit = newUnit;
					}
				}
			}
        }

        public override void SetXAxisUnit(Unit newUnit)
        {
            // Uses a default AtmosphericEnvironment for the conversion.
            SetXAxisUnit(newUnit, new AtmosphericEnvironment());
        }

        /// <summary>
        /// Levels are converted like the positions in SetXAxisUnit: a failed conversion keeps the
        /// unit.
        /// </summary>
        public override void SetYAxisUnit(Unit newUnit)
        {
            if (null == newUnit)
                return;
            // With no earlier y unit, the levels are taken to be in newUnit already and are left
            // alone. Units are compared by ToInt, so two distinct objects for the same unit skip
            // conversion.
            if (null != m_yAxisUnit && newUnit.ToInt() != m_yAxisUnit.ToInt())
            {
                try
                {
                    for (int i = 0; i < level.Count; i++)
                    {
                        this.level[i] = newUnit.ConvertValueTo(this.level[i], m_yAxisUnit, new AtmosphericEnvironment());
                    }
                }
                catch (ConversionException)
                {
                    return;
                }
            }
            this.m_yAxisUnit = newUnit;
        }

		/// <summary>
		/// An out-of-range index does nothing and, unlike Move, reports nothing.
		/// </summary>
		public void RemoveAt(int index)
		{
			if ((index >= 0) && (index < this.position.Count)) {
			    this.position.RemoveAt (index);
				this.level.RemoveAt (index);
				this.trace.RemoveAt (index);
				this.option.RemoveAt (index);
				this.axis.RemoveAt (index);
			}
		}
		
		/// <summary>
		/// Moves one marker to the front and shifts the markers before it back by one; for example,
		/// positions [a,b,c] with MakeFirst(2) become [c,a,b]. Index 0 is already first, and
		/// out-of-range indexes are ignored.
		/// </summary>
		public void MakeFirst(int index)
		{
			if ((index > 0) && (index < this.position.Count)) {
				// All five values are saved first, because RemoveAt shifts the later entries down.
				double pos = this.position[index];
				double lev = this.level[index];
				int tr = this.trace[index];
				ushort ax = this.axis[index];
				uint opt = this.option[index];
				this.position.RemoveAt (index);
				this.level.RemoveAt (index);
				this.trace.RemoveAt (index);
				this.option.RemoveAt (index);
				this.axis.RemoveAt (index);
				this.position.Insert (0, pos);
				this.level.Insert (0, lev);
				this.trace.Insert (0, tr);
				this.option.Insert (0, opt);
				this.axis.Insert (0, ax);
			}
		}
		
		/// <summary>
		/// Position sorts ascending and intensity descending (strongest first), as SortData's flag sets.
		/// </summary>
		public void SetSortOrder(FixedMarkerSortOrder newSortOrder)
		{
			// Any other sort order value leaves the markers as they are.
			if (newSortOrder == FixedMarkerSortOrder.SortByPosition) {
			    this.SortDataByPosition();
			}
			else if (newSortOrder == FixedMarkerSortOrder.SortByIntensity) {
				this.SortDataByIntensity();
			}
		}

        /// <summary>
        /// Throws ArgumentException when there are no markers. The strict &lt; keeps the lowest
        /// index on ties; for example, positions [1,3,5] and position 4 give distances [3,1,1], so
        /// the result is 1.
        /// </summary>
        public uint GetNearestMarker(double position)
        {
			if (0 == this.position.Count) {
				throw new System.ArgumentException("");
			}
            uint nearestMarker = 0;
            double dist;
            
			double min = Math.Abs (this.position[0] - position);
            for (int i=1; i<this.position.Count; i++) {
				dist = Math.Abs (this.position[i] - position);
				if (dist < min) {
					min = dist;
					nearestMarker = (uint) i;
				}
			}
            return nearestMarker;
        }
        
        public double GetDistanceFromMarker(uint markerIdx, double pos)
        {
			// There is no range check, so an invalid markerIdx makes the List indexer throw
			// ArgumentOutOfRangeException.
			return Math.Abs (this.position[(int)markerIdx] - pos);
        }

        /// <summary>
        /// Returns the position at idx, or 0.0 for an index outside 0..Count-1, so callers cannot
        /// tell a missing marker from one at position 0.
        /// </summary>
        public double get_MarkerPosition(int idx)
        {
                if (idx >=0 && idx < this.position.Count) {
					int i = 0;
                    foreach (double tempPos in this.position) {
						if (i == idx) {
							return tempPos;
						}
						i++;
					}
					throw new System.Exception (string.Format ("Error in implementation of FixedMarker::MarkerPosition::get, could not retrieve value number {0:D} in a list of {1:D} elements.", idx, this.position.Count));
				}
				return 0.0;
        }

        /// <summary>
        /// Exposed under the indexer name MarkerLevel. It returns the level at idx, or 0.0 when idx
        /// is out of range.
        /// </summary>
        [IndexerName("MarkerLevel")]
        [AnalysisResultArray("Level", 65535u)]
        public double this [int idx]
        {
            get
            {
                if (idx >=0 && idx < this.level.Count) {
					int i=0;
                    foreach (double tempLevel in this.level) {
						if (i == idx) {
							return tempLevel;
						}
						i++;
					}
					throw new System.Exception (string.Format ("Error in implementation of FixedMarker::MarkerPosition::get, could not retrieve value number {0:D} in a list of {1:D} elements.", idx, this.position.Count));
				}
				return 0.0;
            }
        }
        
        /// <summary>
        /// This is the length of position. The other four lists match it as long as they are
        /// changed only through this class's methods, because the lists themselves are public.
        /// </summary>
        [AnalysisResultArrayLength("Number of Fixed Markers")]
        public int Count {
			get
			{
				return this.position.Count;
			}
        }

        private void SortDataByPosition()
        {
			// A descending flag of false makes SortData order the markers by ascending position.
			this.SortData (this.position, false);
        }
        
        private void SortDataByIntensity()
        {
            // A descending flag of true puts the highest level first.
            this.SortData (this.level, true);
        }
        
        /// <summary>
        /// Bubble sort that swaps all five lists together into descending order. A factor of -1 flips
        /// the comparison, so descending=false gives ascending order.
        /// </summary>
        private void SortData(List<double> arrayToSortOn, [MarshalAs(UnmanagedType.U1)] bool descending)
        {
            double factor = 1.0;
            if (!descending) {
                factor = -1.0;
            }
            bool sortingNecessary;
            do
            {
                sortingNecessary = false;
                // The bound comes from position, which has the same length as the key list. With
                // zero markers, Count-1 is -1 and no pass runs.
                for(int i=0; i<this.position.Count-1; i++)
                {
					// For ascending order the factor is -1, so keys [5,2] compare as -5 < -2 and
					// are swapped to [2,5]. Equal keys never swap, so ties keep their order.
					// Passes repeat until one makes no swap.
					double current = arrayToSortOn[i] * factor;
					if (current < arrayToSortOn[i+1] * factor) {
						double currentPos = this.position[i];
						this.position[i] = this.position[i+1];
						this.position[i+1] = currentPos;
						double currentLevel = this.level[i];
						this.level[i] = this.level[i+1];
						this.level[i+1] = currentLevel;
						int currentTrace = this.trace[i];
						this.trace[i] = this.trace[i+1];
						this.trace[i+1] = currentTrace;
						uint currentOption = this.option[i];
						this.option[i] = this.option[i+1];
						this.option[i+1] = currentOption;
						ushort currentAxis = this.axis[i];
						this.axis[i] = this.axis[i+1];
						this.axis[i+1] = currentAxis;
						sortingNecessary = true;
					}
                }
            } while (sortingNecessary);
        }
        /// <summary>
        /// Entry i of each of these lists belongs to marker i.
        /// </summary>
        public List <double> position;
        public List <double> level;
        public List <int> trace;
        public List <ushort> axis;
        public List <uint> option;
    }
}
