namespace FTSCommon
{
   /// <summary>
   /// The purpose of the class is to create the correct TraceData object based on a special property of the TraceData
   /// to store.
   /// </summary>
   class TraceDataFactory
   {
      public TraceDataFactory()
      {
      }

      public static TraceData_ArrayData CreateInstance(SpectrumType type )
      {             
         // Interferograms and their envelopes get the interferogram data class. Every other
         // spectrum type gets the spectrum class.
         if (SpectrumType.TYPE_INTERFEROGRAM == type || SpectrumType.TYPE_INTERFEROGRAM_ENVELOPE == type)
         {
            return new TraceData_Interferogram();
         }
         else
         {
            return new TraceData_Spectrum();
         }
      }
   }
}
