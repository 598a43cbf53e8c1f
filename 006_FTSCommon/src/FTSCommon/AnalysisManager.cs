/*
 * Coordinates a set of spectrum analyses by recording which analysis types are switched on,
 * keeping one analyser object per type, and holding every result in one shared result set. Callers
 * register settings, a device manager and trace data first, then call UpdateAnalysis. It runs each
 * enabled analysis in a fixed order through one of two environments that are built on first use,
 * one for trace arrays and one for spectrum devices. Peak track, valley track and OSNR can also
 * run on one background worker, and requests made while it is busy are queued and replayed from
 * its completion handler.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using FTSTraceMath;

namespace FTSCommon
{
    #region Result SDK

    /// <summary>
    /// Which modes are on (m_analysisModes) is kept apart from the analyser objects
    /// (m_existingAnalysisModes). Enabling only adds a key. The objects are created once in
    /// InitializeObject, except the fixed-marker analyser, which exists only while that mode is
    /// enabled.
    /// </summary>
    public class AnalysisManager
    {
        #region member fields & constructors

        //events
        public AnalysisCompletionEvent OnUpdatedAnalysis;
        /// <summary>
        /// Raised from the worker's completion handler after a peak track run that ended without
        /// error; if the field has no subscriber when the run finishes, no callback is made.
        /// </summary>
        public OnAsynchDone OnAsynchPeakTrackDone;
        /// <summary>
        /// Same for a valley track run on the worker.
        /// </summary>
        public OnAsynchDone OnAsynchValleyTrackDone;
        /// <summary>
        /// Same for an OSNR run on the worker, which also reruns peak track to seed the OSNR signal
        /// positions.
        /// </summary>
        public OnAsynchDone OnAsynchOSNRDone;

        //all stores results for the analysis
        public AnalysisResultDataSet m_result;
        //a dictionary of analysis modes that the analysis manager should run, regardless of the actual instantiated objects of that type
        protected Dictionary<System.Type, bool> m_analysisModes;
        //a dictionary of actual analysis mode objects (needed for features such as fixed points)
        protected Dictionary<System.Type, IAnalysisMode> m_existingAnalysisModes;
        //the analyser factory
        protected AnalyserFactory m_analyserFactory;

        //an analysis environment for traces
        protected AnalysisEnvironment_TraceData m_analysisEnvironment_Trace;
        //an analysis environment for spectrum devices
        protected AnalysisEnvironment_SpectrumDevice m_analysisEnvironment_SpectrumDevice;

        // all necessary input data for the analysis
        protected AnalysisInputDataSet m_data;

        //used by the background worker thread to update analysis: the analyses asked for while it
        //was busy, each run once after it
        protected List<System.Type> m_pendingAsynchAnalyses = new List<System.Type>();
        /// <summary>
        /// One worker is shared by all asynchronous analyses, so only one can run at a time. A
        /// request made while it is busy is kept in m_pendingAsynchAnalyses.
        /// </summary>
        protected BackgroundWorker m_analysisUpdateThread;

        /// <summary>
        /// The factory is assigned before InitializeObject, which asks it for every analyser.
        /// </summary>
        public AnalysisManager(AnalyserFactory factory)
        {
            m_analyserFactory = factory;
            InitializeObject();
        }

        /// <summary>
        /// Builds a default AnalyserFactory and otherwise sets up the same way as the factory
        /// constructor.
        /// </summary>
        public AnalysisManager()
        {
            m_analyserFactory = new AnalyserFactory();
            InitializeObject();
        }
        #endregion
        #region primary data access function by analysis modes

        /// <summary>
        /// Uses the same rule as GetActiveTraceCollection: the interferogram collection when the
        /// settings show the interferogram, the spectrum collection otherwise. It then returns the
        /// trace at that collection's active index, so settings and a data collection must be
        /// registered first.
        /// </summary>
        public TraceData GetActiveTrace()
        {
            AnalysisInputDataSet dataSet = this.m_data;

            TraceCollection traces;
            if (this.m_data.settings.spectrumToShow == DisplayMode.SHOW_INTERFEROGRAM)
            {
                traces = dataSet.dataSet.m_inteferogramTraces;
            }
            else
            {
                traces = dataSet.dataSet.m_spectrumTraces;
            }

            return traces.GetTraceData(traces.ActiveTraceIdx);
        }

        /// <summary>
        /// Reads from the collection given to RegisterTraceCollection, not from the data
        /// collection's spectrum traces, so the two sources can differ.
        /// </summary>
        public ISpectrum GetspectrumToAnalyze()
        {
            return this.m_data.spectrumTraces.GetDisplayedSpectrum(this.m_data.spectrumTraces.ActiveTraceIdx);
        }

        public AnalysisInputDataSet GetInputData()
        {
            return this.m_data;
        }
        #endregion
        #region analysis manager behavior

        /// <summary>
        /// Runs each enabled analysis synchronously in this order. Peak track comes first so that
        /// the OSNR step can take its signal positions from the fresh peak track result. Valley
        /// track is not run here; only Update_ValleyTrack and Update_ValleyTrack_Asynch run it.
        /// </summary>
        public virtual void UpdateAnalysis()
        {
            // only update position of the PeakTrack if we are using it
            if (IsEnabled_PeakTrack())
            {
                Update_PeakTrack();
            }

            // only update position of the OSNR Markers if we are using it
            if (IsEnabled_OSNR())
            {
                try
                {
                    // the OSNR map can be integrated with PeakTrack
                    if (IsEnabled_PeakTrack())
                    {
                        // get OSNR signal positions from PeakTrack
                        Initialize_OSNRAnalysis(m_result.GetResult(typeof(PeakTrackData)) as PeakTrackData);

                    }
                    else
                    {
                        // PeakTrack is not enabled => calculate it anyway but don't show
                        Initialize_OSNRAnalysis();
                    }

                    // Runs only after the OSNR result has been rebuilt by one of the two
                    // Initialize_OSNRAnalysis overloads above.
                    Update_OSNR();
                }
                catch (System.Exception)
                {
                    // Any failure while seeding or running OSNR leaves an OSNR result whose Number
                    // is 0 instead of propagating, and the later analyses still run.
                    m_osnrData.Number = 0;
                }
            }

            // update Power
            if (IsEnabled_Power())
            {
                Update_Power();
            }

            // update Statistics
            if (IsEnabled_Statistics())
            {
                Update_Statistics();
            }

            // update Intensity
            if (IsEnabled_Signal())
            {
                Update_Intensity();
            }

            if (IsEnabled_Color())
            {
                Update_Color();
            }

            if (IsEnabled_FixedMarker())
            {
                Update_FixedMarkers();
            }

            if (IsEnabled_Wavemeter())
            {
                Update_Wavemeter();
            }

            if (IsEnabled_Coherence())
            {
                Update_Coherence();
            }
        }

        public virtual void Update_PeakTrack()
        {
            TraceCollection traces = m_data.dataSet.m_spectrumTraces;
            // Peak track always runs on the data collection's spectrum traces, even while the
            // interferogram is displayed.
            Update_TraceAnalysis(typeof(PeakTrackAnalysis), traces);
        }

        /// <summary>
        /// At most one pending rerun per analysis is remembered. Several requests made while the
        /// worker is busy collapse into one rerun after completion.
        /// </summary>
        public virtual void Update_PeakTrack_Asynch()
        {
            Update_Asynch(typeof(PeakTrackAnalysis));
        }

        /// <summary>
        /// Starts the shared worker with the type as its argument when it is idle; when it is busy,
        /// queues the type unless it is already queued. OnStartAsynchAnalysis only acts on peak
        /// track, valley track and OSNR, so any other type completes with no work and no callback.
        /// </summary>
        protected void Update_Asynch(System.Type analysisType)
        {
            if (!m_analysisUpdateThread.IsBusy)
            {
                m_analysisUpdateThread.RunWorkerAsync(analysisType);
            }
            else if (!m_pendingAsynchAnalyses.Contains(analysisType))
            {
                m_pendingAsynchAnalyses.Add(analysisType);
            }
        }

        public virtual void Update_ValleyTrack()
        {
            TraceCollection traces = m_data.dataSet.m_spectrumTraces;
            Update_TraceAnalysis(typeof(ValleyTrackAnalysis), traces);
        }

        public virtual void Update_ValleyTrack_Asynch()
        {
            Update_Asynch(typeof(ValleyTrackAnalysis));
        }

        /// <summary>
        /// Runs OSNR on the stored OSNRData without reseeding it from peak track; UpdateAnalysis
        /// and the worker call Initialize_OSNRAnalysis before this.
        /// </summary>
        public virtual void Update_OSNR()
        {
            TraceCollection traces = m_data.dataSet.m_spectrumTraces;
            Update_TraceAnalysis(typeof(OSNRAnalysis), traces);
        }

        public virtual void Update_OSNR_Asynch()
        {
            Update_Asynch(typeof(OSNRAnalysis));
        }

        public virtual void Update_Power()
        {
            TraceCollection traces = m_data.dataSet.m_spectrumTraces;
            Update_TraceAnalysis(typeof(PowerAnalysis), traces);
        }

        public virtual void Update_Statistics()
        {
            // Statistics follow the displayed data: the interferogram collection when the settings
            // show it, the spectrum collection otherwise.
            TraceCollection traces = this.GetActiveTraceCollection();
            Update_TraceAnalysis(typeof(StatisticsAnalysis), traces);
        }

        /// <summary>
        /// Hands the current marker list to the fixed-marker analyser, runs it on the active
        /// collection and stores the updated markers back into the result set. Nothing happens when
        /// there are no markers. The analyser exists only after EnableFixedMarker(true); if it is
        /// missing, the dictionary lookup throws inside the try, and like any other exception here
        /// that clears all markers.
        /// </summary>
        public virtual void Update_FixedMarkers()
        {
            try
            {
                FixedMarkerAnalysis fixedPointAnalysis;
                TraceCollection traces = this.GetActiveTraceCollection();
                if ((null != traces) && (m_fixedMarkers.Count > 0))
                {
                    fixedPointAnalysis = ((FixedMarkerAnalysis)m_existingAnalysisModes[typeof(FixedMarkerAnalysis)]);
                    fixedPointAnalysis.markerData = m_fixedMarkers;
                    fixedPointAnalysis.SetData(traces);
                    fixedPointAnalysis.RunAnalysis();

                    // Writing back through the property replaces the FixedMarker object in
                    // m_result, so readers of m_fixedMarkers see the analysed markers.
                    m_fixedMarkers = fixedPointAnalysis.markerData;
                    if (null != OnUpdatedAnalysis)
                    {
                        OnUpdatedAnalysis(fixedPointAnalysis);
                    }
                }
            }
            catch (System.Exception)
            {
                m_fixedMarkers.Clear();
            }
        }

        public virtual void Update_Color()
        {
            TraceCollection traces = m_data.dataSet.m_spectrumTraces;
            Update_TraceAnalysis(typeof(ColorAnalysis), traces);
        }

        public virtual void Update_Intensity()
        {
            // Intensity, wavemeter and coherence run through the spectrum-device environment
            // rather than on trace arrays.
            Update_SpectrumDeviceAnalysis(typeof(DetectorSignalAnalysis));
        }

        public virtual void Update_Wavemeter()
        {
            Update_SpectrumDeviceAnalysis(typeof(WavemeterAnalysis));
        }

        public virtual void Update_Coherence()
        {
            Update_SpectrumDeviceAnalysis(typeof(CoherenceAnalysis));
        }

        /// <summary>
        /// Only the reference is kept, so changes made later to this settings object are seen. The
        /// two environments, however, keep whichever settings were registered when they were first
        /// built, because nothing rebuilds them.
        /// </summary>
        public virtual void RegisterUserSettings(UserSettings uSettings)
        {
            //store the pointer
            m_data.settings = uSettings;
        }

        /// <summary>
        /// Must be registered before the first intensity, wavemeter or coherence update, because
        /// the spectrum-device environment is built from it once.
        /// </summary>
        public virtual void RegisterDeviceManager(DeviceManager deviceMgr)
        {
            //store the pointer
            m_data.deviceMgr = deviceMgr;
        }

        /// <summary>
        /// Every Update_* method and trace getter dereferences this data collection, so it must be
        /// registered before UpdateAnalysis.
        /// </summary>
        public virtual void RegisterDataCollection(DataCollection dataCollection)
        {
            //store the pointer
            m_data.dataSet = dataCollection;
        }

        public virtual void RegisterTraceCollection(TraceCollection traces)
        {
            //store the pointer
            m_data.spectrumTraces = traces;
        }
        #endregion
        #region query functions

        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsEnabled_AnyMode()
        {
            // Counts keys in the enabled map. Disabling removes a key instead of storing false, so
            // any key means an enabled mode.
            return (m_analysisModes.Count > 0);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsEnabled_Wavemeter()
        {
            System.Type objType = typeof(WavemeterAnalysis);
            return m_analysisModes.ContainsKey(objType);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsEnabled_Coherence()
        {
            System.Type objType = typeof(CoherenceAnalysis);
            return m_analysisModes.ContainsKey(objType);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsEnabled_Power()
        {
            System.Type objType = typeof(PowerAnalysis);
            return m_analysisModes.ContainsKey(objType);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsEnabled_Statistics()
        {
            System.Type objType = typeof(StatisticsAnalysis);
            return m_analysisModes.ContainsKey(objType);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsEnabled_Color()
        {
            System.Type objType = typeof(ColorAnalysis);
            return m_analysisModes.ContainsKey(objType);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsEnabled_OSNR()
        {
            System.Type objType = typeof(OSNRAnalysis);
            return m_analysisModes.ContainsKey(objType);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsEnabled_PeakTrack()
        {
            System.Type objType = typeof(PeakTrackAnalysis);
            return m_analysisModes.ContainsKey(objType);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsEnabled_ValleyTrack()
        {
            System.Type objType = typeof(ValleyTrackAnalysis);
            return m_analysisModes.ContainsKey(objType);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsEnabled_Signal()
        {
            System.Type objType = typeof(DetectorSignalAnalysis);
            return m_analysisModes.ContainsKey(objType);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsEnabled_FixedMarker()
        {
            System.Type objType = typeof(FixedMarkerAnalysis);
            return m_analysisModes.ContainsKey(objType);
        }
        #endregion
        #region mode changing functions

        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsEnabled(System.Type analysisType)
        {
            // Any type can be queried, including ones with no analyser; the answer reflects only
            // the enabled map.
            return m_analysisModes.ContainsKey(analysisType);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsEnabled(IAnalysisMode analysisMode)
        {
            return m_analysisModes.ContainsKey(analysisMode.GetType());
        }

        /// <summary>
        /// Clears only the enabled map; the analyser objects and stored results are left as they
        /// are.
        /// </summary>
        public void DisableAll()
        {
            m_analysisModes.Clear();
        }


        public void EnableWavemeter([MarshalAs(UnmanagedType.U1)] bool on)
        {
            // The new instance only supplies its runtime type to the enabled map and is then
            // dropped; the other Enable* methods work the same way.
            IAnalysisMode wavemeterAnalysis = new WavemeterAnalysis();
            EnableAnalysis(wavemeterAnalysis.GetType(), on);
        }

        public void EnablePower([MarshalAs(UnmanagedType.U1)] bool on)
        {
            IAnalysisMode powerAnalysis = new PowerAnalysis();
            EnableAnalysis(powerAnalysis.GetType(), on);
        }

        public void EnableStatistics([MarshalAs(UnmanagedType.U1)] bool on)
        {
            IAnalysisMode statisticsAnalysis = new StatisticsAnalysis();
            EnableAnalysis(statisticsAnalysis.GetType(), on);
        }

        public void EnableColor([MarshalAs(UnmanagedType.U1)] bool on)
        {
            IAnalysisMode colorAnalysis = new ColorAnalysis();
            EnableAnalysis(colorAnalysis.GetType(), on);
        }

        public void EnableOSNR([MarshalAs(UnmanagedType.U1)] bool on)
        {
            IAnalysisMode osnrAnalysis = new OSNRAnalysis();
            EnableAnalysis(osnrAnalysis.GetType(), on);
        }

        public void EnableSignal([MarshalAs(UnmanagedType.U1)] bool on)
        {
            IAnalysisMode signalAnalysis = new DetectorSignalAnalysis();
            EnableAnalysis(signalAnalysis.GetType(), on);
        }

        /// <summary>
        /// Besides the enabled flag, creates a new fixed-marker analyser when switched on and
        /// removes it when switched off, because Update_FixedMarkers looks it up in
        /// m_existingAnalysisModes. Both maps use Dictionary.Add, so switching it on twice in a row
        /// throws ArgumentException.
        /// </summary>
        public void EnableFixedMarker([MarshalAs(UnmanagedType.U1)] bool on)
        {
            IAnalysisMode signalAnalysis = new FixedMarkerAnalysis();
            EnableAnalysis(signalAnalysis.GetType(), on);
            if (on)
            {
                m_existingAnalysisModes.Add(typeof(FixedMarkerAnalysis), new FixedMarkerAnalysis());
            }
            else
            {
                m_existingAnalysisModes.Remove(typeof(FixedMarkerAnalysis));
            }
        }

        /// <summary>
        /// Enabling uses Dictionary.Add, so enabling a type that is already enabled throws
        /// ArgumentException. Disabling a type that is not present does nothing, because Remove
        /// just returns false.
        /// </summary>
        public void EnableAnalysis(System.Type analysisMode, [MarshalAs(UnmanagedType.U1)] bool on)
        {
            if (on)
            {
                m_analysisModes.Add(analysisMode, true);
            }
            else
            {
                m_analysisModes.Remove(analysisMode);
            }
        }

        public void EnableAnalysis(IAnalysisMode analysisMode, [MarshalAs(UnmanagedType.U1)] bool on)
        {
            // Uses the object's runtime type, so a derived analyser enables its own type and not
            // its base type.
            EnableAnalysis(analysisMode.GetType(), on);
        }
        #endregion
        #region result access

        /// <summary>
        /// Each property below reads or writes the one result object of its type in m_result. A
        /// getter yields null through the as cast if the stored object is not of that type. A
        /// setter stores through m_result.Update, the same call InitializeObject uses to seed the
        /// entry.
        /// </summary>
        public FixedMarker m_fixedMarkers
        {
            get
            {
                return m_result.GetResult(typeof(FixedMarker)) as FixedMarker;
            }

            set
            {
                m_result.Update(value);
            }
        }

        public OSNRData m_osnrData
        {
            get
            {
                return m_result.GetResult(typeof(OSNRData)) as OSNRData;
            }

            set
            {
                m_result.Update(value);
            }
        }

        public PowerData m_powerData
        {
            get
            {
                return m_result.GetResult(typeof(PowerData)) as PowerData;
            }

            set
            {
                m_result.Update(value);
            }
        }

        public StatisticsData m_statisticsData
        {
            get
            {
                return m_result.GetResult(typeof(StatisticsData)) as StatisticsData;
            }

            set
            {
                m_result.Update(value);
            }
        }

        public ColorData m_colorData
        {
            get
            {
                return m_result.GetResult(typeof(ColorData)) as ColorData;
            }

            set
            {
                m_result.Update(value);
            }
        }

        public DetectorSignalData m_intensityData
        {
            get
            {
                return m_result.GetResult(typeof(DetectorSignalData)) as DetectorSignalData;
            }

            set
            {
                m_result.Update(value);
            }
        }

        public WavemeterData m_wavemeterData
        {
            get
            {
                return m_result.GetResult(typeof(WavemeterData)) as WavemeterData;
            }

            set
            {
                m_result.Update(value);
            }
        }
        #endregion
        #region control functions

        /// <summary>
        /// Writes the active trace's x range, taken from XMin and XMax and narrowed to float,
        /// through the two caller-supplied pointers. Both must point to writable floats.
        /// </summary>
        public virtual unsafe void GetLimitsOfActiveTrace(float* lowerLimit, float* upperLimit)
        {
            TraceCollection traces = GetActiveTraceCollection();
            *lowerLimit = (float)(traces.GetTraceData(traces.ActiveTraceIdx).XMin());
            *upperLimit = (float)(traces.GetTraceData(traces.ActiveTraceIdx).XMax());
        }

        public ushort GetIndexOfActiveTrace()
        {
            return GetActiveTraceCollection().ActiveTraceIdx;
        }

        public ushort GetIndexOfActiveSpectrumTrace()
        {
            // Unlike GetIndexOfActiveTrace, always reports the spectrum collection's active index,
            // whatever is displayed.
            return this.m_data.dataSet.m_spectrumTraces.ActiveTraceIdx;
        }
        #endregion
        #region protected, internal methods / members

        protected IAnalysisMode GetAnalyzer(System.Type analysisType)
        {
            // Throws KeyNotFoundException for a type with no analyser, such as fixed markers while
            // that mode is off.
            return m_existingAnalysisModes[analysisType];
        }

        /// <summary>
        /// Every analysis known to the manager, enabled or not.
        /// </summary>
        public IAnalysisMode[] GetAllAnalysisModes()
        {
            // Copies the analyser references into a new array in the dictionary's enumeration
            // order. After InitializeObject this gives nine analysers, plus the fixed-marker one
            // while that mode is on.
            IAnalysisMode[] modes = new IAnalysisMode[m_existingAnalysisModes.Count];
            m_existingAnalysisModes.Values.CopyTo(modes, 0);
            return modes;
        }

        /// <summary>
        /// The order matters here. Results are seeded into m_result before the analysers are
        /// created, because the OSNR analyser is built from m_osnrData, and that property reads its
        /// object from m_result. The fixed-marker analyser is not created here but in
        /// EnableFixedMarker.
        /// </summary>
        protected void InitializeObject()
        {
            //allocate the input data set
            m_data = new AnalysisInputDataSet();

            // and the output data set
            m_result = new AnalysisResultDataSet();

            // allocate a map of analysis modes
            m_analysisModes = new Dictionary<System.Type, bool>();

            //ensure the analysis model has the analysis structures we will need
            m_result.Update(new FixedMarker());
            m_result.Update(new OSNRData(1));
            m_result.Update(new PeakTrackData(2048));
            m_result.Update(new ValleyTrackData(2048));
            m_result.Update(new PowerData());
            m_result.Update(new StatisticsData());
            m_result.Update(new ColorData());
            m_result.Update(new DetectorSignalData());
            m_result.Update(new WavemeterData());
            m_result.Update(new CoherenceLengthData());

            m_existingAnalysisModes = new Dictionary<System.Type, IAnalysisMode>();

            // Each analyser is stored under the type key that the Update_* methods and IsEnabled_*
            // queries use, so a factory returning another runtime type would still be found under
            // these keys.
            m_existingAnalysisModes.Add(typeof(CoherenceAnalysis), (IAnalysisMode)(m_analyserFactory.GetCoherenceAnalysis()));
            m_existingAnalysisModes.Add(typeof(ColorAnalysis), (IAnalysisMode)(m_analyserFactory.GetColorAnalysis()));
            m_existingAnalysisModes.Add(typeof(DetectorSignalAnalysis), (IAnalysisMode)(m_analyserFactory.GetSignalAnalysis()));
            m_existingAnalysisModes.Add(typeof(OSNRAnalysis), (IAnalysisMode)(m_analyserFactory.GetOSNRAnalysis(m_osnrData)));
            m_existingAnalysisModes.Add(typeof(PeakTrackAnalysis), (IAnalysisMode)(m_analyserFactory.GetPeakTrackAnalysis()));
            m_existingAnalysisModes.Add(typeof(ValleyTrackAnalysis), (IAnalysisMode)(m_analyserFactory.GetValleyTrackAnalysis()));
            m_existingAnalysisModes.Add(typeof(PowerAnalysis), (IAnalysisMode)(m_analyserFactory.GetPowerAnalysis()));
            m_existingAnalysisModes.Add(typeof(StatisticsAnalysis), (IAnalysisMode)(m_analyserFactory.GetStatisticsAnalysis()));
            m_existingAnalysisModes.Add(typeof(WavemeterAnalysis), (IAnalysisMode)(m_analyserFactory.GetWavemeterAnalysis()));

            //The analysis update thread
            m_analysisUpdateThread = new BackgroundWorker();
            // DoWork picks the analysis from the Type argument. The completion handler invokes the
            // callback returned in e.Result and starts the first pending rerun.
            m_analysisUpdateThread.DoWork += new DoWorkEventHandler(OnStartAsynchAnalysis);
            m_analysisUpdateThread.RunWorkerCompleted += new RunWorkerCompletedEventHandler(OnDoneAsynchAnalysis);
            // Cancellation is permitted, but no code in this class calls CancelAsync, and the
            // completion handler checks only for an error.
            m_analysisUpdateThread.WorkerSupportsCancellation = true;
        }

        /// <summary>
        /// Replaces the stored OSNRData with a new one built from the given peak track result. Its
        /// x unit comes from the settings. Its y unit is normalised dBm when the settings' entry at
        /// index 0 is a normalised unit, and plain dBm otherwise.
        /// </summary>
        protected void Initialize_OSNRAnalysis(PeakTrackData peakTrackData)
        {
            OSNRData osnrData = new OSNRData(peakTrackData);

            osnrData.SetXAxisUnit(m_data.settings.xAxisUnit);
            if (UnitProperties.IsNormalizedUnit(m_data.settings[0]))
            {
                osnrData.SetYAxisUnit(new Unit_Y_dBm_norm());
            }
            else
            {
                osnrData.SetYAxisUnit(new Unit_Y_dBm());
            }

            m_result.Update(osnrData);
        }

        /// <summary>
        /// Runs peak track first so the seed comes from a fresh result, then builds OSNR from it.
        /// The peak track run also raises OnUpdatedAnalysis for the peak track analyser when it
        /// succeeds.
        /// </summary>
        protected void Initialize_OSNRAnalysis()
        {
            Update_PeakTrack();
            Initialize_OSNRAnalysis(m_result.GetResult(typeof(PeakTrackData)) as PeakTrackData);
        }

        /// <summary>
        /// Runs on the worker thread, so the analyses and any OnUpdatedAnalysis handlers they raise
        /// run there too. The result is the matching completion delegate, read after the analysis
        /// finishes, or null for a type not listed here.
        /// </summary>
        protected void OnStartAsynchAnalysis(object sender, DoWorkEventArgs e)
        {
            System.Type analysisType = (System.Type)(e.Argument);

            if (analysisType == typeof(PeakTrackAnalysis))
            {
                // update the peak track
                Update_PeakTrack();
                e.Result = OnAsynchPeakTrackDone;
            }
            else
                if (analysisType == typeof(ValleyTrackAnalysis))
            {
                //update valley track
                Update_ValleyTrack();
                e.Result = OnAsynchValleyTrackDone;
            }
            else
                    if (analysisType == typeof(OSNRAnalysis))
            {
                // update the OSNR
                Initialize_OSNRAnalysis();
                // Like UpdateAnalysis with peak track off, seeds OSNR from a new peak track run
                // before running OSNR itself.
                Update_OSNR();
                e.Result = OnAsynchOSNRDone;
            }
        }

        /// <summary>
        /// After an error, neither the callback nor the pending reruns run; they stay pending until
        /// the next completed run.
        /// </summary>
        protected void OnDoneAsynchAnalysis(object sender, RunWorkerCompletedEventArgs e)
        {
            // still having more work to do and analysis updates are not canceled => begin asynch analysis again
            if ((null == e.Error))
            {
                // No callback is made when the delegate field had no subscriber at the moment the
                // work finished.
                if (null != e.Result)
                {
                    // do call back (i.e. repaint)
                    ((OnAsynchDone)(e.Result)).Invoke();
                }

                // there is more work to do: run the first analysis asked for meanwhile
                if (m_pendingAsynchAnalyses.Count > 0)
                {
                    // Takes the oldest queued request. The worker is no longer busy inside this
                    // handler, so Update_Asynch starts it at once, and the rest wait for later
                    // completions. For example, if requests for OSNR, peak track and OSNR arrive
                    // while peak track runs, the queue holds OSNR then peak track, and they run in
                    // that order.
                    System.Type next = m_pendingAsynchAnalyses[0];
                    m_pendingAsynchAnalyses.RemoveAt(0);

                    Update_Asynch(next);
                }
            }
        }

        /// <summary>
        /// Builds the spectrum-device environment once, from the device manager and settings
        /// registered at that moment, and registers the shared result set with it. It then runs the
        /// requested analyser and raises OnUpdatedAnalysis only when Run returns true.
        /// </summary>
        protected void Update_SpectrumDeviceAnalysis(System.Type analysisType)
        {
            SpectrumDeviceAnalysis analysis;

            // setup if not done so.
            if (null == this.m_analysisEnvironment_SpectrumDevice)
            {
                AnalysisInputDataSet dataSet = this.m_data;
                this.m_analysisEnvironment_SpectrumDevice = new AnalysisEnvironment_SpectrumDevice(dataSet.deviceMgr, dataSet.settings);
                m_analysisEnvironment_SpectrumDevice.RegisterAnalysisResults(this.m_result);
            }

            analysis = m_existingAnalysisModes[analysisType] as SpectrumDeviceAnalysis;
            if (this.m_analysisEnvironment_SpectrumDevice.Run(analysis) && (null != OnUpdatedAnalysis))
            {
                OnUpdatedAnalysis(analysis);
            }
        }

        /// <summary>
        /// Follows the same pattern for trace analyses. The trace environment is built once from
        /// the current settings. The analyser is taken from m_existingAnalysisModes, which throws
        /// KeyNotFoundException for an unknown type, and is run on the given collection.
        /// OnUpdatedAnalysis fires only when Run returns true.
        /// </summary>
        protected void Update_TraceAnalysis(System.Type analysisType, TraceCollection traces)
        {
            AnalysisOnArrayData analysis;

            // setup if not done so.
            if (null == this.m_analysisEnvironment_Trace)
            {
                this.m_analysisEnvironment_Trace = new AnalysisEnvironment_TraceData(this.m_data.settings);
                this.m_analysisEnvironment_Trace.RegisterAnalysisResults(this.m_result);
            }

            analysis = m_existingAnalysisModes[analysisType] as AnalysisOnArrayData;

            //run the analysis
            if (this.m_analysisEnvironment_Trace.Run(analysis, traces) && (null != OnUpdatedAnalysis))
            {
                OnUpdatedAnalysis(analysis);
            }
        }

        protected TraceCollection GetSpectrumTraceCollection()
        {
            return m_data.dataSet.m_spectrumTraces;
        }

        /// <summary>
        /// Returns the interferogram collection only in interferogram display mode; every other
        /// display mode gets the spectrum collection.
        /// </summary>
        protected TraceCollection GetActiveTraceCollection()
        {
            if (m_data.settings.spectrumToShow == DisplayMode.SHOW_INTERFEROGRAM)
            {
                return m_data.dataSet.m_inteferogramTraces;
            }

            return m_data.dataSet.m_spectrumTraces;
        }

        protected TraceCollection GetInterferogramTraceCollection()
        {
            return m_data.dataSet.m_inteferogramTraces;
        }
        #endregion
    }
    #endregion
}
