using System;
using System.Collections;

namespace FTSCommon
{
    public partial class TraceCollection
    {
        /// <summary>
        /// Restores trace idx from an undo (or redo) record: first the trace's current state is
        /// pushed onto the opposite stack, then the record is applied by its kind (1 pixels,
        /// 2 spectrum, 3 clear, 4 function). Returns 0 on success, -1 when the record could not
        /// be applied.
        /// </summary>
        private unsafe int RedoUndoOperation(ushort idx, TraceUndoInfo info, Stack opposite)
        {
            Module1.CheckTraceIndex(idx, this.m_traceNum);
            try
            {
                this.PushRedo_FullTrace(idx, opposite);
                switch (info.Type())
                {
                    case 1:
                        TraceUndo_PixelData pixels = (TraceUndo_PixelData)info;
                        float* values = ((TraceData_ArrayData)this.m_trace[idx].data).GetSpectralData();
                        for (uint i = pixels.fromIdx; i <= pixels.toIdx; i++)
                        {
                            values[i] = pixels.data[i - pixels.fromIdx];
                        }
                        break;
                    case 2:
                        this.m_trace[idx].data = ((TraceUndo_Spectrum)info).spectrumData;
                        break;
                    case 3:
                        this.m_trace[idx].Clear();
                        break;
                    case 4:
                        this.m_trace[idx].data = ((TraceUndo_Function)info).data;
                        break;
                    default:
                        return -1;
                }
            }
            catch (Exception e)
            {
                System.Diagnostics.Debug.WriteLine("Exception happened in TraceCollection::RedoUndoOperation: " + e.ToString());
                return -1;
            }
            this.NotifyTraceChange(idx);
            return 0;
        }
    }
}
