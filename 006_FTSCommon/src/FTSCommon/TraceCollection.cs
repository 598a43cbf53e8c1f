/*
 * Holds a bounded, ushort-indexed set of traces, each a Trace whose data is spectrum,
 * interferogram or function data and whose calculation option decides how it gets new values.
 * Acquired data enters through RegisterNewData, which first feeds directly updated traces via
 * UpdateTrace and then runs Calculate on the rest. OnUpdatedTrace re-runs the traces that depend
 * on one that changed, reusing the axis unit, scaling and power mode remembered from the last
 * calculation. Edits that replace a trace's data can be snapshotted onto an undo stack, and each
 * new snapshot empties the redo stack. Moving or removing traces shifts the array, then rewrites
 * the active index and the trace indices held by update options; changes are announced through
 * OnChangeTrace, and file I/O progress through the two FileIOProgressCallback events.
 */
namespace FTSCommon
{
    using System;
    using System.Collections;
    using System.Drawing;
    using System.IO;
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices;
    using FTSTraceUpdate;

    public partial class TraceCollection : IDisposable
    {
        /// <summary>
        /// Trace slots. The constructor, SetCapacity and RemoveTrace keep the array length equal to
        /// m_traceNum, and most methods check indices against m_traceNum through
        /// Module1.CheckTraceIndex.
        /// </summary>
        private Trace[] m_trace;
        private ushort m_traceNum;
        /// <summary>
        /// Index of the active trace. MoveTrace and RemoveTrace adjust it so it keeps naming the
        /// same trace where that trace still exists.
        /// </summary>
        private ushort m_activeTrace;
        /// <summary>
        /// The axis settings from the most recent Calculate or RegisterNewData call, together with
        /// the two fields below. OnUpdatedTrace reuses them when it recalculates dependents. A null
        /// unit means no axis conversion is done.
        /// </summary>
        private Unit m_lastUsedXAxisUnit;
        private AXIS_SCALING m_lastUsedAxisScaling;
        private AXIS_POWER_MODE m_lastUsedPowerMode;
        /// <summary>
        /// True by default from the constructor: interferograms are shown in percent, otherwise in
        /// counts. Changed through EnableScalingOfInterferograms.
        /// </summary>
        private bool m_scaleIgramToPercent;
        /// <summary>
        /// Undo and redo stacks of TraceUndoInfo entries; each entry records in m_traceIndex the
        /// trace it belongs to.
        /// </summary>
        private Stack m_undoBuffer;
        private Stack m_redoBuffer;
        /// <summary>
        /// Non-null only while an asynchronous read is running. LoadFromFile_Async refuses to start
        /// another while it is set, and AsyncFileReadProgressCB clears it on success, cancel or
        /// read error.
        /// </summary>
        private AsynchronousTraceReader m_asynchTraceReader;
        /// <summary>
        /// The capacity checks in the constructor and SetCapacity compare against the literal 26,
        /// so changing this field alters only the text of their error messages.
        /// </summary>
        public static int MAX_CHANNELS = 26;

        /// <summary>
        /// Raised with the index of a trace whose content changed; NotifyTraceChange skips it when
        /// nothing is subscribed.
        /// </summary>
        public event TraceUpdateNotification OnChangeTrace;

        /// <summary>
        /// Fed by AsyncFileWriteProgressCB, which relays the trace data's own write progress.
        /// </summary>
        public event FileIOProgressCallback FileWriteProgress;

        /// <summary>
        /// Fed by AsyncFileReadProgressCB after it has acted on the reader's status.
        /// </summary>
        public event FileIOProgressCallback FileReadProgress;

        /// <summary>
        /// Every slot gets an empty Trace. Trace 0 starts as the active, shown trace with the write
        /// option. A capacity of 26 or more throws before anything is allocated.
        /// </summary>
        public TraceCollection(uint capacity)
        {
            if (capacity >= 26)
            {
                throw new ArgumentException($"An attempt was made to create a TraceCollection with {capacity:D} elements. Maximum allowed is {MAX_CHANNELS:D}");
            }
            this.m_trace = new Trace[capacity];
            this.m_scaleIgramToPercent = true;
            this.m_undoBuffer = new Stack();
            this.m_redoBuffer = new Stack();
            for (ushort i = 0; i < capacity; i = (ushort) (i + 1))
            {
                this.m_trace[i] = new Trace();
            }
            this.m_traceNum = (ushort) capacity;
            this.m_activeTrace = 0;
            // Trace 0 is the default destination: it is set to write and made visible, matching
            // m_activeTrace = 0.
            this.SetOption(0, TraceCalculationOption.TRACE_OPTION_WRITE);
            this.m_trace[0].fShow = true;
        }

        /// <summary>
        /// Setting the index also marks that trace as shown. The value is not checked against
        /// m_traceNum here.
        /// </summary>
        public ushort ActiveTraceIdx
        {
            get
            {
                return this.m_activeTrace;
            }
            set
            {
                this.m_activeTrace = value;
                this.m_trace[value].fShow = true;
            }
        }

        /// <summary>
        /// Frees every trace, then nulls the array and both stacks; Dispose calls it. m_trace being
        /// null afterwards is the case SetCapacity handles by allocating a new array.
        /// </summary>
        private void ReleaseTraces()
        {
            if (this.m_trace != null)
            {
                uint length = (uint) this.m_trace.Length;
                for (ushort i = 0; i < length; i = (ushort) (i + 1))
                {
                    this.m_trace[i].Free();
                    this.m_trace[i] = null;
                }
            }
            this.m_trace = null;
            this.m_undoBuffer = null;
            this.m_redoBuffer = null;
        }

        /// <summary>
        /// Makes sure a trace holds array data set up for minimumLength points. Data that is not
        /// TraceData_ArrayData, such as function data, is replaced with a fresh TraceData_Spectrum.
        /// SetupSpectrum then runs in both cases, with addX passed through each time.
        /// </summary>
        private void AssertTraceLength(ushort traceIdx, uint minimumLength, [MarshalAs(UnmanagedType.U1)] bool addX)
        {
            Module1.CheckTraceIndex(traceIdx, this.m_traceNum);
            TraceData_ArrayData data = this.m_trace[traceIdx].data as TraceData_ArrayData;
            if (data == null)
            {
                this.m_trace[traceIdx].data = new TraceData_Spectrum(minimumLength, addX);
                data = this.m_trace[traceIdx].data as TraceData_ArrayData;
            }
            data.SetupSpectrum(minimumLength, addX);
        }

        /// <summary>
        /// Acts on status codes from the asynchronous reader. Plain progress is only passed on.
        /// Success moves the read data into the destination trace, and cancel or read error
        /// discards the reader. Those three final statuses clear m_asynchTraceReader, so
        /// LoadFromFile_Async can start a new read; any other status leaves it set. Every status is
        /// then forwarded to FileReadProgress.
        /// </summary>
        private unsafe void AsyncFileReadProgressCB(uint fileIndex, int status, double progress, void* userData, sbyte* errorMessages)
        {
            if ((int)FILE_IO_PROGRESS.FILE_IO_PROGRESS_PROGRESS != status)
            {
                if (((int)FILE_IO_PROGRESS.FILE_IO_PROGRESS_CANCEL_FILE_IO != status) && ((int)FILE_IO_PROGRESS.FILE_IO_PROGRESS_FILE_READ_ERROR != status))
                {
                    if ((int)FILE_IO_PROGRESS.FILE_IO_PROGRESS_SUCCESS == status)
                    {
                        // Stored without an undo snapshot, scaling or OnChangeTrace notification
                        // here; subscribers learn of it through the forwarded success status.
                        this.m_trace[this.m_asynchTraceReader.DestinationTrace].data = this.m_asynchTraceReader.GetReadTrace();
                        this.m_asynchTraceReader = null;
                    }
                }
                else
                {
                    this.m_asynchTraceReader = null;
                }
            }
            if (this.FileReadProgress != null)
            {
                this.FileReadProgress(fileIndex, status, progress, userData, errorMessages);
            }
        }

        /// <summary>
        /// Subscribed by SaveToFile_Async to the trace data's write progress; passes each report
        /// through unchanged.
        /// </summary>
        private unsafe void AsyncFileWriteProgressCB(uint fileIndex, int status, double progress, void* userData, sbyte* errorMessages)
        {
            if (this.FileWriteProgress != null)
            {
                this.FileWriteProgress(fileIndex, status, progress, userData, errorMessages);
            }
        }

        /// <summary>
        /// Recalculates one derived trace from the traces it depends on. Directly updated traces
        /// (fed in RegisterNewData) and traces with the FIX option are skipped with false. Returns
        /// true only when the trace's own Calculate reports a change. Any exception is written to
        /// debug output and becomes false, so callers cannot tell a failure from no update.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool Calculate(ushort idx, Unit xAxisUnit, AXIS_SCALING scaling, AXIS_POWER_MODE powerMode)
        {
            Module1.CheckTraceIndex(idx, this.m_traceNum);
            if (this.m_trace[idx].UpdateOption().IsDirectlyUpdated() || this.IsFix(idx))
            {
                return false;
            }
            // Stored before the calculation runs, so OnUpdatedTrace reuses these settings even
            // when this call fails.
            this.m_lastUsedXAxisUnit = xAxisUnit;
            this.m_lastUsedAxisScaling = scaling;
            this.m_lastUsedPowerMode = powerMode;
            try
            {
                if (this.m_trace[idx].Calculate(this, null, idx))
                {
                    // With a null unit, as from the one-argument RegisterNewData, the data stays
                    // in its native axes and y-axis scaling is skipped as well.
                    if (xAxisUnit != null)
                    {
                        this.m_trace[idx].data.ConvertXAxisDataTo(xAxisUnit);
                        this.m_trace[idx].data.ConvertYAxisDataTo(scaling, powerMode);
                    }
                    this.NotifyTraceChange(idx);
                    return true;
                }
            }
            catch (Exception exception)
            {
                Exception e = exception;
                System.Diagnostics.Debug.WriteLine("Exception happened in trace->Calculate: " + e.ToString());
            }
            return false;
        }

        /// <summary>
        /// Wraps the unmanaged spectrum through SpectrumManagement.GetManagedWrapper_CopySpectrum
        /// and continues with the managed overload.
        /// </summary>
        public unsafe TraceData_ArrayData CopySpectrumToTrace(ushort destinationTrace, spectrum_t* spec, [MarshalAs(UnmanagedType.U1)] bool keepOriginalStrings)
        {
            return this.CopySpectrumToTrace(destinationTrace, SpectrumManagement.GetManagedWrapper_CopySpectrum(spec), keepOriginalStrings);
        }

        /// <summary>
        /// Replaces the trace's data with array data built from spec and applies the current
        /// interferogram scaling choice. With keepOriginalStrings, the comment of the outgoing data
        /// is captured before the replacement and written onto the new data. No undo snapshot or
        /// notification happens here; LoadFromFile notifies afterwards.
        /// </summary>
        public TraceData_ArrayData CopySpectrumToTrace(ushort destinationTrace, ISpectrum spec, [MarshalAs(UnmanagedType.U1)] bool keepOriginalStrings)
        {
            Module1.CheckTraceIndex(destinationTrace, this.m_traceNum);
            TraceCommentCopy copy = keepOriginalStrings ? new TraceCommentCopy(this.m_trace[destinationTrace].data) : null;
            TraceData_ArrayData o = TraceData_ArrayData.Create(spec);
            this.m_trace[destinationTrace].data = o;
            this.ScaleTrace(o);
            if (copy != null)
            {
                copy.SetComment(o);
            }
            return o;
        }

        /// <summary>
        /// Clears a trace and notifies, without taking an undo snapshot.
        /// </summary>
        public void Clear(ushort idx)
        {
            Module1.CheckTraceIndex(idx, this.m_traceNum);
            this.m_trace[idx].Clear();
            this.NotifyTraceChange(idx);
        }

        /// <summary>
        /// Pushes an undo snapshot of the destination, which also empties the redo stack, then
        /// stores a clone of the source's data there. Equal indices are treated as illegal and
        /// throw like out-of-range ones. The destination's calculation option is left unchanged.
        /// </summary>
        public void CopyTrace(ushort to, ushort from)
        {
            if ((to != from) && (to < this.m_traceNum) && (from < this.m_traceNum))
            {
                this.PushUndo(to);
                this.m_trace[to].data = this.m_trace[from].data.Clone();
                this.NotifyTraceChange(to);
            }
            else
            {
                throw new ArgumentOutOfRangeException("TraceCollection::CopyTrace called with an illegal index as input. Copy failed.");
            }
        }

        public ushort Count() => 
            this.m_traceNum;

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        public System.Drawing.Color GetColor(ushort idx)
        {
            Module1.CheckTraceIndex(idx, this.m_traceNum);
            return this.m_trace[idx].drawColor;
        }

        /// <summary>
        /// The cast relies on spectrum and interferogram data being TraceData_ArrayData. Any other
        /// data, such as function data, yields null.
        /// </summary>
        public ISpectrum GetDisplayedSpectrum(ushort idx)
        {
            Module1.CheckTraceIndex(idx, this.m_traceNum);
            if (this.m_trace[idx].data.IsSpectrum() || this.m_trace[idx].data.IsInterferogram())
            {
                return ((TraceData_ArrayData) this.m_trace[idx].data).GetDisplayedSpectrum();
            }
            return null;
        }

        /// <summary>
        /// No index check here, unlike most accessors; an out-of-range index throws
        /// IndexOutOfRangeException from the array. The same holds for GetOption, GetTraceInfo,
        /// GetTraceData, Hide, Show and IsShown.
        /// </summary>
        public string GetErrorMessage(ushort idx) => 
            this.m_trace[idx].lastErrorMessage;

        /// <summary>
        /// Returns 0 for an empty slot rather than failing.
        /// </summary>
        public ushort GetPlotAxis(ushort idx)
        {
            Module1.CheckTraceIndex(idx, this.m_traceNum);
            Trace trace = this.m_trace[idx];
            if (trace != null)
            {
                return trace.axis;
            }
            return 0;
        }

        /// <summary>
        /// Same type rule as GetDisplayedSpectrum, but returns the array data's GetSpectrum result.
        /// </summary>
        public ISpectrum GetSpectrum(ushort idx)
        {
            Module1.CheckTraceIndex(idx, this.m_traceNum);
            if (this.m_trace[idx].data.IsSpectrum() || this.m_trace[idx].data.IsInterferogram())
            {
                return ((TraceData_ArrayData) this.m_trace[idx].data).GetSpectrum();
            }
            return null;
        }

        public TraceCalculationOption GetOption(ushort idx) => 
            this.m_trace[idx].option;

        /// <summary>
        /// Returns the live Trace object, so changes made through it bypass notifications and undo.
        /// </summary>
        public Trace GetTraceInfo(ushort idx) => 
            this.m_trace[idx];

        public TraceData GetTraceData(ushort idx) => 
            this.m_trace[idx].data;

        /// <summary>
        /// Overloads object.GetType: returns the runtime type of the trace's data, not of the
        /// collection.
        /// </summary>
        public Type GetType(ushort idx)
        {
            Module1.CheckTraceIndex(idx, this.m_traceNum);
            return this.m_trace[idx].data.GetType();
        }

        public void Hide(ushort idx)
        {
            this.m_trace[idx].fShow = false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsActive(ushort idx) => 
            (idx == this.m_activeTrace);

        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsEmpty(ushort idx)
        {
            Module1.CheckTraceIndex(idx, this.m_traceNum);
            return this.m_trace[idx].data.IsEmpty();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsFix(ushort idx)
        {
            Module1.CheckTraceIndex(idx, this.m_traceNum);
            return (this.m_trace[idx].option == TraceCalculationOption.TRACE_OPTION_FIX);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsFunction(ushort idx)
        {
            Module1.CheckTraceIndex(idx, this.m_traceNum);
            // Function traces are recognised by TraceData_FunctionalData. PushUndo and
            // PushRedo_FullTrace cast all other non-null data to array data.
            return (this.m_trace[idx].data as TraceData_FunctionalData != null);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsInterferogram(ushort idx)
        {
            Module1.CheckTraceIndex(idx, this.m_traceNum);
            return this.m_trace[idx].data.IsInterferogram();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsShown(ushort idx) => 
            this.m_trace[idx].fShow;

        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsSpectrum(ushort idx)
        {
            Module1.CheckTraceIndex(idx, this.m_traceNum);
            return this.m_trace[idx].data.IsSpectrum();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsWrite(ushort idx)
        {
            Module1.CheckTraceIndex(idx, this.m_traceNum);
            return (this.m_trace[idx].option == TraceCalculationOption.TRACE_OPTION_WRITE);
        }

        /// <summary>
        /// Reads the first spectrum, index 0, in the file.
        /// </summary>
        public int LoadFromFile(ushort idx, string fileName)
        {
            return this.LoadFromFile(idx, fileName, 0);
        }

        /// <summary>
        /// Loads one spectrum from a file into trace idx synchronously. specToRead is zero-based
        /// and must be below the count the file reports: a file with 3 spectra accepts 0 to 2. The
        /// native reader fills the buffer from FTS_GetFTSTraceData, and the result is copied into
        /// managed data. Failures throw FileLoadException; success returns 0. No undo snapshot is
        /// taken.
        /// </summary>
        public unsafe int LoadFromFile(ushort idx, string fileName, ushort specToRead)
        {
            Module1.CheckTraceIndex(idx, this.m_traceNum);
            // The name is marshalled to an unmanaged ANSI string for the native calls and must be
            // freed with FreeHGlobal on every path.
            sbyte* tracePters = (sbyte*) ((void*) Marshal.StringToHGlobalAnsi(fileName));
            IntPtr ptr;
            if (Module1.FTS_CountSpectraInFile(tracePters) <= specToRead)
            {
                ptr = new IntPtr((void*) tracePters);
                Marshal.FreeHGlobal(ptr);
                throw new FileLoadException("Requested spectrum number does not exist in file");
            }
            // FTS_GetFTSTraceData yields a pointer to the spectrum pointer; dereferencing it gives
            // the buffer the native reader writes into.
            spectrum_t* dataPtr = *Module1.FTS_GetFTSTraceData();
            int num = Module1.FTS_ReadSpectrum_indexed(dataPtr, tracePters, specToRead);
            ptr = new IntPtr((void*) tracePters);
            Marshal.FreeHGlobal(ptr);
            if (num != 0)
            {
                throw new FileLoadException("Error reading spectrum file");
            }
            this.CopySpectrumToTrace(idx, SpectrumManagement.GetManagedWrapper_CopySpectrum(dataPtr), false);
            // Only the file-name part of the path, as returned by FileSystem.GetFileName, is
            // stored with the data.
            this.m_trace[idx].data.SetFileName(FileSystem.GetFileName(fileName));
            this.NotifyTraceChange(idx);
            return 0;
        }

        /// <summary>
        /// Starts a background read into trace idx and returns at once; completion arrives through
        /// AsyncFileReadProgressCB and the FileReadProgress event. Only one read may run at a time,
        /// and the file must be a readable spectrum or function format. fCancel and data are passed
        /// to the reader unchanged.
        /// </summary>
        public unsafe void LoadFromFile_Async(ushort idx, string fileName, uint identifier, bool* fCancel, void* data)
        {
            Module1.CheckTraceIndex(idx, this.m_traceNum);
            if (this.m_asynchTraceReader != null)
            {
                throw new Exception("Cannot read traces asynchronously. Another file read is already in progress.");
            }
            if (!SpectrumFileFormat.IsReadableSpectrumFile(fileName) && !SpectrumFileFormat.IsReadableFunctionFile(fileName))
            {
                throw new ArgumentException("Unable to read the file: '" + fileName + "'. Unknown file format");
            }
            this.m_asynchTraceReader = new AsynchronousTraceReader {
                DestinationTrace = idx,
                TraceFileName = fileName
            };
            // Attached before StartReading so that no status report can arrive before it is
            // handled.
            this.m_asynchTraceReader.FileReadProgress += new FileIOProgressCallback(this.AsyncFileReadProgressCB);
            try
            {
                this.m_asynchTraceReader.StartReading(identifier, fCancel, data);
            }
            catch (Exception)
            {
                // Dropping the reader when starting fails keeps later calls from being refused as
                // already in progress.
                this.m_asynchTraceReader = null;
                throw;
            }
        }

        /// <summary>
        /// Moves a trace from slot from to slot to, shifting the traces between them by one.
        /// origin[new] records each slot's old index and is inverted into numArray[old] = new,
        /// which every update option uses to rewrite its operand indices. Equal indices do nothing;
        /// out-of-range ones throw. Example with 4 traces, from 0 to 2: the slots hold old traces
        /// [1,2,0,3], so numArray is [2,0,1,3].
        /// </summary>
        public void MoveTrace(ushort to, ushort from)
        {
            ushort num3 = this.m_traceNum;
            if ((to < num3) && (from < num3))
            {
                if (to != from)
                {
                    ushort num4;
                    int num5;
                    int num6;
                    uint[] origin = new uint[num3];
                    for (uint j = 0; j < num3; j += 1)
                    {
                        origin[j] = j;
                    }
                    Trace trace = this.m_trace[from];
                    // Moving toward the end: traces from+1 through to shift one slot toward the
                    // front. An active trace in (from, to] moves with them, so active 2 becomes 1,
                    // and an active moved trace follows it to slot to.
                    if (from < to)
                    {
                        ushort num2 = from;
                        do
                        {
                            num4 = (ushort) (num2 + 1);
                            this.m_trace[num2] = this.m_trace[num4];
                            origin[num2] = origin[num4];
                            num2 = (ushort) (num2 + 1);
                        }
                        while (num2 < to);
                        num4 = this.m_activeTrace;
                        if ((num4 > from) && (num4 <= to))
                        {
                            this.m_activeTrace = (ushort) (num4 - 1);
                        }
                        else if (num4 == from)
                        {
                            this.m_activeTrace = to;
                        }
                    }
                    else
                    {
                        // Moving toward the front: traces to through from-1 shift one slot back,
                        // copied from the top down. From 2 to 0 with 4 traces leaves old [2,0,1,3]
                        // and numArray [1,2,0,3]. An active trace in [to, from) is incremented.
                        num5 = from;
                        num6 = to + 1;
                        if (from >= num6)
                        {
                            do
                            {
                                num4 = (ushort) (num5 - 1);
                                this.m_trace[num5] = this.m_trace[num4];
                                origin[num5] = origin[num4];
                                num5--;
                            }
                            while (num5 >= num6);
                        }
                        num4 = this.m_activeTrace;
                        if ((num4 >= to) && (num4 < from))
                        {
                            this.m_activeTrace = (ushort) (num4 + 1);
                        }
                        else if (num4 == from)
                        {
                            this.m_activeTrace = to;
                        }
                    }
                    this.m_trace[to] = trace;
                    origin[to] = from;
                    num3 = this.m_traceNum;
                    // Inverts origin: numArray[oldIndex] gives the trace's new index.
                    ushort[] numArray = new ushort[num3];
                    ushort index = 0;
                    if (0 < num3)
                    {
                        do
                        {
                            numArray[origin[index]] = index;
                            index = (ushort) (index + 1);
                        }
                        while (index < this.m_traceNum);
                    }
                    // Every trace gets the mapping, including unmoved ones, because any of them
                    // may reference a moved trace.
                    ushort num9 = 0;
                    if (0 < this.m_traceNum)
                    {
                        do
                        {
                            this.m_trace[num9].UpdateOption().RearrangeTraceIndices(numArray);
                            num9 = (ushort) (num9 + 1);
                        }
                        while (num9 < this.m_traceNum);
                    }
                    // Only the destination index is announced, even though every slot between from
                    // and to changed.
                    this.NotifyTraceChange(to);
                }
            }
            else
            {
                throw new ArgumentOutOfRangeException("TraceCollection::MoveTrace called with an illegal index as input. Operation failed.");
            }
        }

        private void NotifyTraceChange(ushort idx)
        {
            if (this.OnChangeTrace != null)
            {
                this.OnChangeTrace(idx);
            }
        }

        /// <summary>
        /// Call after a trace's data has changed in place. Refreshes the displayed spectrum of
        /// TraceData_Spectrum data, then runs Calculate with the last-used axis settings on each
        /// other trace that depends on idx, and finally notifies for idx. The loop reaches only
        /// direct dependents, and Calculate still skips directly updated and FIX traces among them.
        /// </summary>
        public void OnUpdatedTrace(ushort idx)
        {
            Module1.CheckTraceIndex(idx, this.m_traceNum);
            ushort index;
            TraceData_Spectrum spectrum = this.m_trace[idx].data as TraceData_Spectrum;
            if (spectrum != null)
            {
                spectrum.UpdateDisplaySpectrum();
            }
            for (index = 0; (uint) index < this.m_traceNum; index = (ushort) (index + 1))
            {
                if ((index != idx) && this.m_trace[index].DependsOn(idx))
                {
                    this.Calculate(index, this.m_lastUsedXAxisUnit, this.m_lastUsedAxisScaling, this.m_lastUsedPowerMode);
                }
            }
            this.NotifyTraceChange(idx);
        }

        /// <summary>
        /// Returns the index of the restored trace, or -1 when the stack is empty or
        /// RedoUndoOperation returns non-zero. The popped entry is handed over with the redo stack
        /// as its counterpart; Redo does the same with the stacks swapped. The entry is popped
        /// before the attempt and is not put back when it fails.
        /// </summary>
        public int Undo()
        {
            if (0 == this.m_undoBuffer.Count)
            {
                return -1;
            }
            TraceUndoInfo info = (TraceUndoInfo) this.m_undoBuffer.Pop();
            return ((this.RedoUndoOperation(info.m_traceIndex, info, this.m_redoBuffer) != 0) ? -1 : info.m_traceIndex);
        }

        public int Redo()
        {
            if (0 == this.m_redoBuffer.Count)
            {
                return -1;
            }
            TraceUndoInfo info = (TraceUndoInfo) this.m_redoBuffer.Pop();
            return ((this.RedoUndoOperation(info.m_traceIndex, info, this.m_undoBuffer) != 0) ? -1 : info.m_traceIndex);
        }

        /// <summary>
        /// Discards the newest undo entry without applying it; does nothing when the stack is
        /// empty.
        /// </summary>
        public void PopUndo()
        {
            if (this.m_undoBuffer.Count > 0)
            {
                this.m_undoBuffer.Pop();
            }
        }

        /// <summary>
        /// Snapshots trace idx before an edit. Null data and array data with an empty spectrum both
        /// become a clear entry, and function data becomes a function entry. Any other data is cast
        /// to TraceData_ArrayData. Every new snapshot empties the redo stack.
        /// </summary>
        public void PushUndo(ushort idx)
        {
            Module1.CheckTraceIndex(idx, this.m_traceNum);
            TraceUndoInfo info = null;
            if (this.m_trace[idx].data == null)
            {
                info = TraceUndoFactory.SetToClear();
            }
            else if (this.IsFunction(idx))
            {
                info = TraceUndoFactory.SetFunctionInfo((TraceData_FunctionalData) this.m_trace[idx].data);
            }
            else
            {
                TraceData_ArrayData data = (TraceData_ArrayData) this.m_trace[idx].data;
                info = (data.GetSpectrum().Length == 0) ? TraceUndoFactory.SetToClear() : TraceUndoFactory.SetSpectrumInfo(data);
            }
            info.m_traceIndex = idx;
            this.m_undoBuffer.Push(info);
            this.m_redoBuffer.Clear();
        }

        /// <summary>
        /// Like PushUndo, but pushes onto the given stack, leaves the other stack alone and has no
        /// branch for null data.
        /// </summary>
        private void PushRedo_FullTrace(ushort idx, Stack redoStack)
        {
            Module1.CheckTraceIndex(idx, this.m_traceNum);
            TraceUndoInfo info = null;
            if (this.IsFunction(idx))
            {
                info = TraceUndoFactory.SetFunctionInfo((TraceData_FunctionalData) this.m_trace[idx].data);
            }
            else
            {
                TraceData_ArrayData data = (TraceData_ArrayData) this.m_trace[idx].data;
                info = (data.GetSpectrum().Length == 0) ? TraceUndoFactory.SetToClear() : TraceUndoFactory.SetSpectrumInfo(data);
            }
            info.m_traceIndex = idx;
            redoStack.Push(info);
        }

        /// <summary>
        /// Removes one slot and shrinks the collection by one, with later traces shifting forward.
        /// Traces that depend on the removed one are switched to the FIX option, and the rest shift
        /// their operand indices through OnRemovedTraceIndex. Example: with 4 traces, removing 1
        /// while 3 is active makes 2 active, and the old trace 2 becomes trace 1.
        /// </summary>
        public void RemoveTrace(ushort idx)
        {
            ushort count = this.m_traceNum;
            if (idx >= count)
            {
                throw new ArgumentOutOfRangeException("TraceCollection::RemoveTrace called with an illegal index as input. Operation failed.");
            }
            // Captured before the active index is decremented below. If the removed trace was
            // active, the collection falls back to trace 0 at the end.
            bool flag = this.m_activeTrace == idx;
            ushort index = idx;
            if (idx < (count - 1))
            {
                do
                {
                    Trace[] traceArray = this.m_trace;
                    traceArray[index] = traceArray[index + 1];
                    index = (ushort) (index + 1);
                }
                while (index < (this.m_traceNum - 1));
            }
            this.m_trace[this.m_traceNum - 1] = null;
            Array.Resize<Trace>(ref this.m_trace, this.m_traceNum - 1);
            ushort num3 = this.m_activeTrace;
            // When idx and the active index are both 0 this wraps to 65535; the flag resets it to
            // 0 below, so the wrap never outlives the call.
            if (num3 >= idx)
            {
                this.m_activeTrace = (ushort) (num3 - 1);
            }
            ushort num2 = (ushort) (this.m_traceNum - 1);
            this.m_traceNum = num2;
            index = 0;
            if (0 < num2)
            {
                do
                {
                    // Update options still hold pre-removal indices here, so DependsOn(idx) finds
                    // the references to the removed trace.
                    if (this.m_trace[index].DependsOn(idx))
                    {
                        this.m_trace[index].option = TraceCalculationOption.TRACE_OPTION_FIX;
                    }
                    else
                    {
                        this.m_trace[index].UpdateOption().OnRemovedTraceIndex(idx);
                    }
                    index = (ushort) (index + 1);
                }
                while (index < this.m_traceNum);
            }
            if (flag)
            {
                this.m_activeTrace = 0;
            }
            // The announced index now names the trace that moved into the slot, or lies past the
            // end when the last trace was removed.
            this.NotifyTraceChange(idx);
        }

        /// <summary>
        /// Feeds newly acquired data to the collection in two passes and returns how many traces
        /// changed. Pass one updates each directly updated trace through UpdateTrace and clears the
        /// error text of FIX traces. Pass two runs Calculate on every trace, which skips those two
        /// kinds, so derived traces are computed after the new data is in place. With trace 0
        /// written directly and trace 1 derived from it, both succeeding gives 2.
        /// </summary>
        public int RegisterNewData(ISpectrum newData, Unit xAxisUnit, AXIS_SCALING scaling, AXIS_POWER_MODE powerMode)
        {
            ushort num;
            int updated = 0;
            this.m_lastUsedXAxisUnit = xAxisUnit;
            this.m_lastUsedAxisScaling = scaling;
            this.m_lastUsedPowerMode = powerMode;
            for (num = 0; (uint) num < this.m_traceNum; num = (ushort) (num + 1))
            {
                if (this.m_trace[num].UpdateOption().IsDirectlyUpdated())
                {
                    if (this.UpdateTrace(num, newData, xAxisUnit, scaling, powerMode))
                    {
                        updated++;
                    }
                    continue;
                }
                if (this.IsFix(num))
                {
                    this.m_trace[num].lastErrorMessage = "";
                }
            }
            for (num = 0; (uint) num < this.m_traceNum; num = (ushort) (num + 1))
            {
                if (this.Calculate(num, xAxisUnit, scaling, powerMode))
                {
                    updated++;
                }
            }
            return updated;
        }

        /// <summary>
        /// The null unit makes UpdateTrace and Calculate skip axis conversion, and it is also
        /// remembered for later OnUpdatedTrace calls.
        /// </summary>
        public int RegisterNewData(ISpectrum newData)
        {
            return this.RegisterNewData(newData, null, AXIS_SCALING.LINEAR, AXIS_POWER_MODE.ABSOLUTE_POWER);
        }

        /// <summary>
        /// Converts the y-axis of every non-empty interferogram to percent or counts according to
        /// m_scaleIgramToPercent.
        /// </summary>
        private void ReviewInterferogramScaleFactors()
        {
            Unit unit = this.m_scaleIgramToPercent ? ((Unit) new Unit_Y_Percent()) : ((Unit) new Unit_Y_Counts());
            for (ushort i = 0; (uint) i < this.m_traceNum; i = (ushort) (i + 1))
            {
                if (!this.IsEmpty(i) && this.IsInterferogram(i))
                {
                    ((TraceData_Interferogram) this.m_trace[i].data).ConvertYAxisDataTo(unit);
                }
            }
        }

        /// <summary>
        /// Does nothing when the setting is unchanged; otherwise stores it and rescales each
        /// non-empty interferogram through ScaleTrace.
        /// </summary>
        public void EnableScalingOfInterferograms([MarshalAs(UnmanagedType.U1)] bool enable)
        {
            if (this.m_scaleIgramToPercent != enable)
            {
                this.m_scaleIgramToPercent = enable;
                for (ushort i = 0; (uint) i < this.m_traceNum; i = (ushort) (i + 1))
                {
                    if (this.m_trace[i].data.IsInterferogram() && !this.IsEmpty(i))
                    {
                        this.ScaleTrace(this.m_trace[i].data);
                    }
                }
            }
        }

        /// <summary>
        /// Makes idx the result of a binary operation on op1 and op2. All three indices are
        /// range-checked first and throw ArgumentOutOfRangeException. The output must differ from
        /// both inputs and option must be binary, otherwise ArgumentException is thrown. op1 and
        /// op2 may name the same trace.
        /// </summary>
        public void SetCalculateAsBinaryOp(ushort idx, TraceCalculationOption option, ushort op1, ushort op2)
        {
            ushort num = this.m_traceNum;
            if (((idx < num) && (op1 < num)) && (op2 < num))
            {
                if (op1 == idx)
                {
                    throw new ArgumentException("TraceCollection::SetCalculateAsBinaryOp called with an input index identical to the output index");
                }
                if (!TraceOption.IsBinaryOption(option))
                {
                    throw new ArgumentException("TraceCollection::SetCalculateAsBinaryOp called with a non-binary operator as parameter");
                }
                if (op2 == idx)
                {
                    throw new ArgumentException("TraceCollection::SetCalculateAsBinaryOp called with an input index identical to the output index");
                }
                this.m_trace[idx].SetOption_Binary(option, op1, op2);
            }
            else
            {
                throw new ArgumentOutOfRangeException("TraceCollection::SetCalculateAsBinaryOp called with illegal indices as input parameter.");
            }
        }

        /// <summary>
        /// Makes idx a unary operation on op1. op2 is not an index but the order written onto the
        /// derivative update option, so it is not range-checked. option must not be binary and must
        /// produce a TraceUpdate_Derivative, otherwise the cast below throws InvalidCastException.
        /// </summary>
        public void SetCalculateAsDerivative(ushort idx, TraceCalculationOption option, ushort op1, ushort op2)
        {
            ushort num = this.m_traceNum;
            if (((idx < num) && (op1 < num)) && (op1 != idx))
            {
                if (TraceOption.IsBinaryOption(option))
                {
                    throw new ArgumentException("TraceCollection::SetCalculateAsUnaryOp called with a binary calculation option as parameter");
                }
                this.m_trace[idx].SetOption_Unary(option, op1);
                ((TraceUpdate_Derivative) this.m_trace[idx].UpdateOption()).Order = op2;
            }
            else
            {
                throw new ArgumentOutOfRangeException("TraceCollection::SetCalculateAsUnaryOp called with illegal indices as input parameter.");
            }
        }

        /// <summary>
        /// Grows or shrinks the collection to capacity, with 26 allowed. Shrinking truncates the
        /// array and drops the trailing traces; growing fills the new slots with empty traces. An
        /// active index past the new end moves to the last slot through ActiveTraceIdx, which also
        /// shows that trace.
        /// </summary>
        public void SetCapacity(uint capacity)
        {
            int num3;
            if (capacity > 26)
            {
                throw new ArgumentOutOfRangeException("TraceCollection cannot store more than " + MAX_CHANNELS + " traces.");
            }
            if (this.m_trace == null)
            {
                this.m_trace = new Trace[capacity];
            }
            else
            {
                Array.Resize<Trace>(ref this.m_trace, (int) capacity);
            }
            ushort idx = this.m_traceNum;
            if (capacity > idx)
            {
                num3 = idx;
                if (num3 < capacity)
                {
                    do
                    {
                        this.m_trace[num3] = new Trace();
                        num3++;
                    }
                    while (num3 < capacity);
                }
            }
            if (this.m_activeTrace >= capacity)
            {
                this.ActiveTraceIdx = (ushort) (capacity - 1);
            }
            this.m_traceNum = (ushort) capacity;
        }

        public void SetColor(ushort idx, System.Drawing.Color col)
        {
            Module1.CheckTraceIndex(idx, this.m_traceNum);
            this.m_trace[idx].drawColor = col;
        }

        /// <summary>
        /// Stores a clone rather than the caller's object, and neither notifies nor takes an undo
        /// snapshot.
        /// </summary>
        public void SetData(ushort idx, TraceData data)
        {
            if (data == null)
            {
                throw new ArgumentNullException("NULL spectrum passed to TraceCollection::SetData. ");
            }
            Module1.CheckTraceIndex(idx, this.m_traceNum);
            this.m_trace[idx].data = data.Clone();
        }

        /// <summary>
        /// After the option changes, a binary update option has its second argument pointed at this
        /// trace's own index.
        /// </summary>
        public void SetOption(ushort idx, TraceCalculationOption option)
        {
            Module1.CheckTraceIndex(idx, this.m_traceNum);
            this.m_trace[idx].option = option;
            TraceRealTimeUpdateOption_Binary update = this.m_trace[idx].UpdateOption() as TraceRealTimeUpdateOption_Binary;
            if (update != null)
            {
                update.Argument2 = new Update_Argument_Index(idx);
            }
        }

        public void SetPlotAxis(ushort idx, ushort axis)
        {
            Module1.CheckTraceIndex(idx, this.m_traceNum);
            this.m_trace[idx].axis = axis;
        }

        /// <summary>
        /// Sets idx to the average option, then writes averageNum, autoStop and the serial onto the
        /// TraceUpdate_Average and points its second argument at the trace itself. If the update
        /// option is not a TraceUpdate_Average, the as-cast gives null and the next line throws
        /// NullReferenceException.
        /// </summary>
        public void SetToAverage(ushort idx, uint averageNum, [MarshalAs(UnmanagedType.U1)] bool autoStop, string instrumentSerial)
        {
            Module1.CheckTraceIndex(idx, this.m_traceNum);
            this.SetOption(idx, TraceCalculationOption.TRACE_OPTION_AVERAGE);
            TraceUpdate_Average average = this.m_trace[idx].UpdateOption() as TraceUpdate_Average;
            average.AverageNum = averageNum;
            average.AverageAndStop = autoStop;
            average.Argument2 = new Update_Argument_Index(idx);
            average.Serial = instrumentSerial;
        }

        public void SetToFix(ushort idx)
        {
            Module1.CheckTraceIndex(idx, this.m_traceNum);
            this.SetOption(idx, TraceCalculationOption.TRACE_OPTION_FIX);
        }

        /// <summary>
        /// Unlike SetToFix, sets the option directly and skips SetOption's binary-argument step.
        /// </summary>
        public void SetToWrite(ushort idx)
        {
            Module1.CheckTraceIndex(idx, this.m_traceNum);
            this.m_trace[idx].option = TraceCalculationOption.TRACE_OPTION_WRITE;
        }

        /// <summary>
        /// The update option must be a TraceUpdate_Write once the option is write, otherwise the
        /// cast throws.
        /// </summary>
        public void SetToWrite(ushort idx, string instrumentSerial)
        {
            Module1.CheckTraceIndex(idx, this.m_traceNum);
            this.m_trace[idx].option = TraceCalculationOption.TRACE_OPTION_WRITE;
            ((TraceUpdate_Write) this.m_trace[idx].UpdateOption()).Serial = instrumentSerial;
        }

        /// <summary>
        /// Only interferograms are converted; other data is left unchanged.
        /// </summary>
        private void ScaleTrace(TraceData trace)
        {
            if (trace.IsInterferogram())
            {
                if (this.m_scaleIgramToPercent)
                {
                    trace.ConvertYAxisDataTo(new Unit_Y_Percent());
                }
                else
                {
                    trace.ConvertYAxisDataTo(new Unit_Y_Counts());
                }
            }
        }

        public void Show(ushort idx)
        {
            this.m_trace[idx].fShow = true;
        }

        public string ToString(ushort idx)
        {
            Module1.CheckTraceIndex(idx, this.m_traceNum);
            return this.m_trace[idx].data.ToString();
        }

        public string ToString_Operation(ushort idx)
        {
            Module1.CheckTraceIndex(idx, this.m_traceNum);
            return this.m_trace[idx].UpdateOption().ToString_Operation();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool RedoAvailable() => 
            (this.m_redoBuffer.Count > 0);

        [return: MarshalAs(UnmanagedType.U1)]
        public bool UndoAvailable() => 
            (this.m_undoBuffer.Count > 0);

        /// <summary>
        /// Feeds newData to one directly updated trace. On success the undo stack is cleared, but
        /// the redo stack is kept. For array data, interferograms go to percent when scaling is
        /// enabled. Everything else, including interferograms with scaling off, gets scale factor 1
        /// and offset 0. Axis conversion follows only for a non-null unit.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        private bool UpdateTrace(ushort idx, ISpectrum newData, Unit xAxisUnit, AXIS_SCALING scaling, AXIS_POWER_MODE powerMode)
        {
            Module1.CheckTraceIndex(idx, this.m_traceNum);
            if (!this.m_trace[idx].Calculate(this, newData, idx))
            {
                return false;
            }
            if (this.m_undoBuffer.Count > 0)
            {
                this.m_undoBuffer.Clear();
            }
            TraceData_ArrayData data = this.m_trace[idx].data as TraceData_ArrayData;
            if (data != null)
            {
                if (this.m_scaleIgramToPercent && data.IsInterferogram())
                {
                    data.ConvertYAxisDataTo(new Unit_Y_Percent());
                }
                else
                {
                    data.ScaleFactor = 1.0;
                    data.Offset = 0.0;
                }
            }
            if (xAxisUnit != null)
            {
                this.m_trace[idx].data.ConvertXAxisDataTo(xAxisUnit);
                this.m_trace[idx].data.ConvertYAxisDataTo(scaling, powerMode);
            }
            this.NotifyTraceChange(idx);
            return true;
        }

        /// <summary>
        /// Refuses empty traces; the name passes through FileSystem.FormatFileName with the chosen
        /// format before the data writes itself.
        /// </summary>
        public unsafe void SaveToFile(ushort idx, string fileName, SPECTRUM_FILE_FORMAT format)
        {
            Module1.CheckTraceIndex(idx, this.m_traceNum);
            if (this.IsEmpty(idx))
            {
                throw new ArgumentException("Cannot store trace " + idx + " to file. The trace is empty");
            }
            this.m_trace[idx].data.SaveToFile(FileSystem.FormatFileName(fileName, format), format);
        }

        /// <summary>
        /// Starts an asynchronous write after the same empty check. The relay handler is added only
        /// when the data has no write-progress handler yet, so saving the same data again adds no
        /// duplicate subscription. Progress then reaches FileWriteProgress.
        /// </summary>
        public unsafe void SaveToFile_Async(ushort idx, string fileName, SPECTRUM_FILE_FORMAT format, uint identifier, bool* fCancel, void* data)
        {
            Module1.CheckTraceIndex(idx, this.m_traceNum);
            if (this.IsEmpty(idx))
            {
                throw new ArgumentException("Cannot store trace " + idx + " to file. The trace is empty");
            }
            if (this.m_trace[idx].data.FileWriteProgress == null)
            {
                this.m_trace[idx].data.FileWriteProgress += new FileIOProgressCallback(this.AsyncFileWriteProgressCB);
            }
            this.m_trace[idx].data.SaveToFile_Async(FileSystem.FormatFileName(fileName, format), format, identifier, fCancel, data);
        }

        /// <summary>
        /// Releases the traces whether or not disposing is true; the public Dispose also suppresses
        /// finalization.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            this.ReleaseTraces();
        }
    }
}
