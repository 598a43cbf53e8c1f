/*
 * Holds eight curve slots, each with a function, an axis number and a colour, and numChannels
 * counts how many of them, from the start, are in use. RegisterCurves fills the slots and sets the
 * count; Clear resets only the count.
 */
namespace LinePlot {


  class CurveData : DisplayData {

    public class curve {
      public DortaTo.MathFunction data;
      public short axis;
      public System.Drawing.Color color;
    }

    public curve[] m_curves; // [8] internal 


    public CurveData() {
      m_curves = new curve[8];
      {
	for(int i = 0;
	    i < 8;
	    i++) {
	  m_curves[ i ] = new curve();
	  var c = System.Drawing.Color.Red;
	  m_curves[ i ].color = c;
	  m_curves[ i ].data = null;
	}
      }
      
      numChannels = 0;
    }

    /// <summary>
    /// Copies the first nCurves entries. nCurves above 8, or above any input array length, throws
    /// IndexOutOfRangeException. Slots beyond nCurves keep older contents but are not counted.
    /// </summary>
    public void RegisterCurves(DortaTo.MathFunction[] curves, short[] axis, System.Drawing.Color[] color, uint nCurves) {
      {
	for(uint i = 0;
	    i < nCurves;
	    i++) {
	  m_curves[ i ].color = color[ i ];
	  m_curves[ i ].data = curves[ i ];
	  m_curves[ i ].axis = axis[ i ];
	}
      }
      numChannels = nCurves;
    }

    public override void Clear() {
      numChannels = 0;
    }

    public override System.Drawing.Color GetColor(ushort chnIdx) {
      return m_curves[ chnIdx ].color;
    }

    public override void SetColor(ushort chnIdx, System.Drawing.Color c) {
      m_curves[chnIdx].color = c;
    }
  }
}
