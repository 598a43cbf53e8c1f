/*
 * Stores up to 2048 fixed markers as parallel position, level and axis arrays. Count marks how
 * many of the leading entries are valid. The arrays are allocated once and overwritten by each
 * registration.
 */
namespace LinePlot {


  class FixedMarkerData {
    public double[]        position;
    public double[]        level;
    public ushort[]        axis;
    public uint            Count;
    public System.Drawing.Color color;
    // One shape and one colour serve every marker; shown records which markers the last pass drew.
    public FixedMarkerShape shape;
    public bool[]          shown;

    public FixedMarkerData() {
      position = new double[ 2048 ];
      level = new double[ 2048 ];
      axis = new ushort[ 2048 ];
      Count = 0;
      color = System.Drawing.Color.White;
      shape = FixedMarkerShape.Plus;
      shown = new bool[ 2048 ];
    }

    public void RegisterFixedMarkers(System.Collections.Generic.List<double> markerPositions,
				     System.Collections.Generic.List<double> markerLevels,
				     System.Collections.Generic.List<ushort> markerAxis) {
      // When the three lists differ in length, nothing changes, and the previous markers and Count
      // stay in effect.
      if(markerPositions.Count == markerLevels.Count &&
	 markerPositions.Count == markerAxis.Count &&
	 markerLevels.Count == markerAxis.Count) {
	// limiting the count to 2048
	int cnt = System.Math.Min(markerPositions.Count, 2048);
	{
	  for(int i = 0;
	      i < cnt;
	      i++) {
	    position[i] = markerPositions[i];
	    level[i] = markerLevels[i];
	    axis[i] = markerAxis[i];
	  }
	}
	
	// Entries past Count keep stale values from earlier registrations. With 3000 markers, only the
	// first 2048 are stored.
	Count = (uint)(cnt);
      }
    }
  }
}
