/*
 * Finds valleys in a spectrum through the library and stores them in a ValleyTrackData held in the
 * base class's searchResult. FindValleys hands an index range to the inherited DoSearch.
 * CallFTSLibSearch overrides the base search step and fills the result from the library's valley
 * records. Sorting starts as increasing power, and SetSortOption_IncreasingDepth selects that same
 * option.
 */
using System;

namespace FTSCommon
{
    public class ValleyTrackAnalysis : ExtremePointAnalysis
    {
        public ValleyTrackAnalysis()
        {
            // The result object is created with 2048 as its constructor argument.
            searchResult = new ValleyTrackData(2048);
            SetSortOption_IncreasingPower();
        }
        public void SetSortOption_IncreasingDepth()
        {
            // Depth ordering is mapped onto the increasing-power sort option.
            SetSortOption_IncreasingPower();
        }
        /// <summary>
        /// Finds the valleys between the indices with the library and stores them in valleyData.
        /// </summary>
        protected override unsafe void CallFTSLibSearch( uint startIdx, uint stopIdx )
        {
            ValleyTrackData result = valleyData;
            // The buffer is sized from Position.Length, and that length is passed to the library
            // as its capacity.
            valley_t[] valleys = new valley_t[result.Position.Length];
            int found;
            fixed ( valley_t* v = valleys )
            {
                // Passes the x array, y data, length, y unit, index range, sort option, float
                // threshold, minimum strength and the format flag for array x data.
                found = Module1.FTS_FindValleys_ext( GetXArrayOfAnalyzedData(), m_analyzedData.GetSpectralData(), m_analyzedData.Length,
                    (int)m_analyzedData.yAxisUnit, startIdx, stopIdx, sortOption, (float)GetThreshold(), GetMinStrength(),
                    (uint)ValueFormat.VALUE_FORMAT_ARRAY, v, (uint)valleys.Length );
            }
            // A negative return is an error code; zero or more is the number of valleys found.
            if ( found < 0 )
            {
                throw new Exception( String.Format( "Failed to search for valleys. Error returned was: {0:D}", found ) );
            }
            // Number is set before copying, and entries beyond found keep their earlier values.
            result.Number = found;
            for ( int i = 0; i < found; i++ )
            {
                result.Position[i] = valleys[i].position;
                result.lowestPoint[i] = valleys[i].lowestPoint;
                // Width mirrors FWHM, and LeftPt and RightPt mirror the 3 dB points.
                result.FWHM[i] = result.Width[i] = valleys[i].fwhm;
                result.LeftPt_3dB[i] = result.LeftPt[i] = valleys[i].leftPt_3dB;
                result.RightPt_3dB[i] = result.RightPt[i] = valleys[i].rightPt_3dB;
            }
        }

        public void FindValleys( uint startIdx, uint stopIdx )
        {
            DoSearch( startIdx, stopIdx );
        }
        
        public ValleyTrackData valleyData 
        { 
            get
            { 
                // Returns null when searchResult holds a result of another type.
                return searchResult as ValleyTrackData; 
            }
            set
            { 
                searchResult = value; 
            } 
        }

        // BaseAnalysis
        #region BaseAnalysis Members

        public override System.Drawing.Image Icon { get { return null; } }

        public override string Name
        {
            get { return "Valley Track Analysis"; }
        }

        public override string Description
        {
            get { return "Locates Valleys in a Spectrum"; }
        }

        public override AnalysisResult Result
        {
            get
            {
                ExtremePointAnalysisResult r = searchResult;
                // Returns the stored result as it is; only a null result yields a fresh
                // ValleyTrackData.
                if ( null == r ) // If result is null, return a default constructed object of the appropriate type.
                {
                    return new ValleyTrackData();
                }
                return r;
            }
            set
            {
                ValleyTrackData r = value as ValleyTrackData;
                if ( null == r )// Validate
                {
                    throw new ArgumentException( "Illegal type of AnalysisResult passed to ValleyTrackAnalysis::Result::set." );
                }
                searchResult = r;
            }
        }

        public virtual void SetData( TraceData A_0 )
        {
            // Unsuitable traces throw, and valid ones go through the base SetArrayData as array
            // data.
            if ( ! IsValidInputTrace( A_0 ) )
            {
                throw new ArgumentException( "ValleyTrackAnalysis::SetData called with a trace which is not possible to perform Valley Search on." );
            }
            else
            {
                SetArrayData( A_0 as TraceData_ArrayData );
            }
        }
        #endregion
    }
}
