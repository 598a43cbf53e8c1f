/*
 * Keeps four bars per collection. Each bar has a primary value, an optional second value, a pixel
 * position, an on flag and the index of a partner bar it is locked to. Register switches bars on
 * or off from an enable array. Move shifts a bar and drags its locked partner by the same offset.
 * BarPositionChange is raised with the index of each bar whose stored position this code changes
 * and reports. The horizontal variant derives every second value from the first by mapping between
 * two zoom ranges.
 */
namespace LinePlot {


  public class Bar {
    public double value;
    public double value2;
    public uint pixel;
    public bool on;
    /// <summary>
    /// -1 means not locked; otherwise this is the index of the partner in the same collection, set
    /// on both bars together by Lock.
    /// </summary>
    public int lockedTo;

    public Bar() {
      on = false;
      value = -1.0;
      value2 = -1.0;
      pixel = 0;
      lockedTo = -1;
    }

    public void Disable() {
      on = false;
      lockedTo = -1;
    }

    public void EnableAt(double pos1, double pos2) {
      on = true;
      value = pos1;
      value2 = pos2;
    }

    /// <summary>
    /// Single-position bars store -1.0 as value2, which is the same value Register and Move(idx,
    /// pos) write.
    /// </summary>
    public void EnableAt(double pos) {
      on = true;
      value = pos;
      value2 = -1.0;
    }
  }

  public abstract class BarCollection {
    public System.Drawing.Color color;
    public OnBarPositionChanged BarPositionChange;

    protected Bar [] m_bar;

    public abstract void Register(bool[] enable, double[] position, double defaultPosition);

    public BarCollection() {
      // The fixed size of four matches Count(); any index outside 0..3 throws
      // IndexOutOfRangeException in the indexer and in every method.
      m_bar = new Bar[ 4 ];
      {
	for(int i = 0;
	    i < 4;
	    i++) {
	  m_bar[ i ] = new Bar();
	}
      }
    }

    public Bar this[ int idx ]
    { get { return m_bar[ idx ]; } }

    public virtual int Count() {
      return 4;
    }

    /// <summary>
    /// Only the first min(4, enable.Length) bars are touched. Disabled entries lose their lock. A
    /// bar that is switched on takes position[idx] (value2 -1) or, when position is null, the
    /// default pair; it loses any lock and raises the event. A bar that is already on is only
    /// repositioned when position is given, and no event fires then.
    /// </summary>
    public virtual void Register(bool[] enable, double[] position, double defaultPosition, double defaultPosition2) {
      int smaller_count = System.Math.Min(4, enable.Length);
      for(int idx = 0;
	  idx < smaller_count;
	  idx++) {
	if(!enable[ idx ]) {
	  var bar = m_bar[ idx ];
	  bar.on = (byte)0 != 0;
	  bar.lockedTo = -1;
	} else {
	  var current_bar = m_bar[ idx ];
	  if(!current_bar.on) {
	    if(null != position) {
	      double pos = position[ idx ];
	      var bar = current_bar;
	      bar.on = (byte)1 != 0;
	      bar.value = pos;
	      bar.value2 = -1.0;
	    } else {
	      var bar = current_bar;
	      bar.on = (byte)1 != 0;
	      bar.value = defaultPosition;
	      bar.value2 = defaultPosition2;
	    }
	    m_bar[ idx ].lockedTo = -1;

	    if(null != BarPositionChange) {
	      BarPositionChange((int)(idx));
	    }
	  } else if(null != position) {
	    double pos = position[ idx ];
	    var bar = current_bar;
	    bar.on = (byte)1 != 0;
	    bar.value = pos;
	    bar.value2 = -1.0;
	  }
	}// end foreach bool enable
      }
    }

    /// <summary>
    /// Nothing happens when both new values are within double.Epsilon of the stored ones. A locked
    /// partner moves by the same offset: with active value 10, partner 15 and a new position 12,
    /// the partner becomes 17. Its value2 keeps its distance from the active value2. The partner's
    /// event fires before the active bar's event.
    /// </summary>
    public virtual void Move(int idx, double newPosition1, double newPosition2) {
      if( !(System.Math.Abs( newPosition1 - m_bar[idx].value) < double.Epsilon) ||
	  !(System.Math.Abs(newPosition2 - m_bar[idx].value2) < double.Epsilon)) {
	var bars = this.m_bar;
	var active_bar = bars[ idx ];
	if(active_bar.lockedTo >= 0) {
	  var occupied_bar = bars[ active_bar.lockedTo ];
	  // The delta has to be taken before the active bar's value2 is overwritten below. With both
	  // value2 at -1 and Move(idx, pos), delta is 0 and the partner stays at -1.
	  double delta = occupied_bar.value2 - active_bar.value2;
	  occupied_bar.value = occupied_bar.value
	    - active_bar.value
	    + newPosition1;
          bars[ bars[ idx ].lockedTo ].value2 = delta + newPosition2;
	  
	  if(null != BarPositionChange) {
	    BarPositionChange(bars[idx].lockedTo);
	  }
	}

	{
	  var bar = active_bar;
	  bar.on = (byte)1 != 0;
	  bar.value = newPosition1;
	  bar.value2 = newPosition2;
	}
	
	if(null != BarPositionChange) {
	  BarPositionChange((int)(idx));
	}
      }
    }

    public virtual void Move(int idx, double newPosition) {
      Move(idx, newPosition, -1.0);
    }

    /// <summary>
    /// Returns the highest-indexed enabled bar whose pixel lies strictly within maxDistance, not
    /// the nearest one, or -1 when none does. With bars at pixels 100 and 104, pointer 103 and
    /// maxDistance 5, the result is 1.
    /// </summary>
    public virtual int GetClosestEnabledBar(int pixelPosition, 
					    double maxDistance)
    {
      int barIdx = -1;
      for(int idx = 0;
	  idx < Count();
	  idx++) {
	var bar = m_bar[idx];

	if( bar.on && (System.Math.Abs((int)(bar.pixel) - pixelPosition) < maxDistance)) {
	  barIdx = idx;
	}
      }

      return barIdx;
    }

    /// <summary>
    /// Locking links both bars to each other; unlocking clears both links.
    /// </summary>
    public virtual void Lock(byte bar1, byte bar2, bool on) {
      if(on) {
	m_bar[bar1].lockedTo = bar2;
	m_bar[bar2].lockedTo = bar1;
      } else {
	m_bar[bar1].lockedTo = -1;
	m_bar[bar2].lockedTo = -1;
      }
    }
  }

  public class VerticalBarCollection : BarCollection {
    public VerticalBarCollection() {
    }
    public override void Register(bool[] enable, double[] position, double defaultPosition) {
      Register(enable, position, defaultPosition, -1.0);
    }
  }

  public class HorizontalBarCollection : BarCollection {
    public HorizontalBarCollection() {
    }

    public override void Register(bool[] enable, double[] position, double defaultPosition) {
      Register(enable, position, defaultPosition, defaultPosition);
    }

    /// <summary>
    /// Row 0 of zoomRange is the old min and max, row 1 the new ones. With an old range of 0..10, a
    /// new range of 100..200 and a value of 5, value2 becomes 150. An old range of zero width
    /// divides by zero.
    /// </summary>
    public void UpdateSecondaryValue(double[,] zoomRange) {
      for(int idx = 0;
	  idx < Count();
	  idx++) {
	if(m_bar[idx].on) {
	  double old_min = zoomRange[ 0, 0 ];
	  double old_delta = zoomRange[ 0, 1 ] - old_min;
	  double new_min = zoomRange[ 1, 0 ];
	  double new_delta = zoomRange[ 1, 1 ] - new_min;
	  
	  var bar = m_bar[idx];
	  bar.value2 = (bar.value - old_min) * new_delta / old_delta + new_min;

	  if(null != BarPositionChange) {
	    this.BarPositionChange.Invoke(idx);
	  }
	} // end if bar.on
      }
    }
  }
}
