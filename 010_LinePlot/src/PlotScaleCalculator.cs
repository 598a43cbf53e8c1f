/*
 * Widens an axis range in place so that gridDensity+1 equal divisions fall on readable values. Row
 * axis of newRange holds min in column 0 and max in column 1; the density is ptGridDensity.X for
 * AXIS.X and .Y otherwise. Every public method leaves the range unchanged when the density is
 * below 1. The reasonable and round modes pick a step and pass it to CalculateNewRange; the
 * integer mode rounds out to whole numbers.
 */
namespace LinePlot {


  public class PlotScaleCalculator {
    public PlotScaleCalculator () {
    }

    public virtual void MakeReasonableDivisionSpacing (double[,] newRange, int axis, System.Drawing.Point ptGridDensity)
    {
      double next_2_divisions_per;
      int gridDensity = (int) ((axis == (int) (AXIS.X)) ? ((ptGridDensity).X) : ((ptGridDensity).Y));

      if (gridDensity >= 1) {
	// With range 0..9.3 and density 4, temp is 1.86 and the step is 2, with 2.5 as the next step.
	// CalculateNewRange keeps min 0 and sets max to 10.
	var temp
	  = (newRange[axis, 1] - newRange[axis, 0]) /
	  (1.0 + gridDensity);

	// The span must be positive; a zero span makes Log10 return negative infinity.
	double digits = System.Math.Floor (System.Math.Log10 (temp));

	// Scales temp into [1, 10) so that it can be matched against the fixed ladder below.
	double scaged_value = System.Math.Pow(10.0, -digits) * temp;
	double new_val;
	// The ladder is 1, 2, 2.5, 5, 7.5, 10; each step carries the next rung for CalculateNewRange
	// to fall back on.
	if( scaged_value <= 1.0 ) {
	  new_val = 1.0;
	  next_2_divisions_per = 2.0;
	} else if(scaged_value <= 2.0) {
	  new_val = 2.0;
	  next_2_divisions_per = 2.5;
	}
	else if(scaged_value <= 2.5) {
	  new_val = 2.5;
	  next_2_divisions_per = 5.0;
	} else if(scaged_value <= 5.0) {
	  new_val = 5.0;
	  next_2_divisions_per = 7.5;
	} else if(scaged_value <= 7.5) {
	  new_val = 7.5;
	  next_2_divisions_per = 10.0;
	} else {
	  new_val = 10.0;
	  next_2_divisions_per = 20.0;
	}

	new_val = System.Math.Pow(10.0, digits) * new_val;
	next_2_divisions_per = System.Math.Pow(10.0, digits) * next_2_divisions_per;

	CalculateNewRange (newRange, axis, gridDensity, new_val, next_2_divisions_per);
      }
    }

    /// <summary>
    /// Rounds the range out to integers, then alternately lowers min and raises max by 1 until the
    /// span divides by density+1. With 0.3..9.6 and density 3: 0..10 has span 10, then -1..10 has
    /// span 11, then -1..11 has span 12, which divides by 4.
    /// </summary>
    public virtual void MakeIntegerDivisionSpacing (double[,] newRange, int axis, System.Drawing.Point ptGridDensity)
    {
      int gridDensity = (int) ((axis == (int) (AXIS.X)) ? ((ptGridDensity).X) : ((ptGridDensity).Y));

      if (gridDensity >= 1) {
	newRange[axis, 1] = System.Math.Ceiling(newRange[axis, 1]);
	newRange[axis, 0] = System.Math.Floor(newRange[axis, 0]);

	int division_multiplier = (1 + gridDensity);

	int N;
	
	if ((int)(newRange[axis, 1] - newRange[axis, 0]) % division_multiplier != 0) {
	  do {

	    newRange[axis, 0] = newRange[axis, 0] - 1.0;
	    N = (int) ((newRange[axis, 1] - newRange[axis, 0]));

	    if ((int)N % division_multiplier != 0) {
	      newRange[axis, 1] = newRange[axis, 1] + 1.0;
	      N = (int) ((newRange[axis, 1] - newRange[axis, 0]));
	    }
	  } while((int)N%division_multiplier != 0);
	}
      }
    }

    /// <summary>
    /// The step is span/(density+1) rounded up to two significant digits. With 0..9.3 and density
    /// 4, 1.86 becomes 1.9 and the range becomes 0..9.5.
    /// </summary>
    public virtual void MakeRoundDivisionSpacing (double[,] newRange, int axis, System.Drawing.Point ptGridDensity)
    {
      int gridDensity = (int) ((axis == (int) (AXIS.X)) ? ((ptGridDensity).X) : ((ptGridDensity).Y));

      if (gridDensity >= 1) {

	double temp = (newRange[axis, 1] - newRange[axis, 0]) / (1.0 + gridDensity);

	double round_digit = System.Math.Floor(System.Math.Log10 (temp));

	temp = System.Math.Pow(10.0, -round_digit) * temp;

	double new_digit = System.Math.Ceiling(temp * 10.0) * (0.1);

	new_digit = System.Math.Pow(10.0, round_digit) * new_digit;

	// Passing the same step twice makes nextPerDiv > newPerDiv false, so the range is never
	// widened by a larger step.
	CalculateNewRange (newRange, axis, gridDensity, new_digit, new_digit);
      }
    }

    /// <summary>
    /// Repeats the density choice that the public methods make inline.
    /// </summary>
    protected int GetGridDensity(int axis, System.Drawing.Point ptGridDensity) {
      return (int) ((axis == (int) (AXIS.X)) ? ((ptGridDensity).X) : ((ptGridDensity).Y));
    }

    /// <summary>
    /// The minimum snaps down to a multiple of the step. If density+1 steps then fall short of the
    /// maximum, the next larger step is used instead, then twice that and so on until the maximum
    /// is reached; with equal steps the range may stay short.
    /// </summary>
    protected void CalculateNewRange(double[,] newRange, int axis, int gridDensity, double newPerDiv, double nextPerDiv) {
      double min_val 
	= System.Math.Floor(newRange[axis, 0] / newPerDiv) * newPerDiv;

      double new_divisions = gridDensity + 1;

      // using the next increasing step if the actual gives an unexpectedly high number of divisions,
      // then doubling it until the divisions reach the maximum
      while(new_divisions * newPerDiv + min_val < newRange[axis, 1] && nextPerDiv > newPerDiv) {
	newPerDiv = nextPerDiv;
	nextPerDiv = 2.0 * nextPerDiv;
	// A larger step can snap the minimum lower, so it is recomputed before the next check.
	min_val = System.Math.Floor(newRange[axis, 0] / newPerDiv) * newPerDiv;
      }

      newRange[axis, 0] = min_val;
      // The max is always exactly density+1 steps above the snapped min, even when this lies below
      // the original max.
      newRange[axis, 1] = new_divisions * newPerDiv + min_val;
    }

  }
}
