/*
 * Records chosen parameters of analysis results over time. ParameterMonitor_AnalysisResult
 * reflects over an AnalysisResult type's attributes to list the possible parameters. Setup chooses
 * a subset of them and builds a TimeSeriesGroup with one series per parameter. Each Update with a
 * result of the same type that the LongTermTest_TimingManager admits reads those values through
 * reflection, appends them with the result's timestamp and raises OnUpdatedMonitor. Setup must
 * come before Update, since Update reads m_monitoredParameters and m_data.
 * LongTermParameterManager builds one monitor per analysis mode or per spectrum device, and a
 * timing manager can take its interval and duration limits from a master.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using FTSCommon;

namespace FTSTimeSeries
{
    public abstract class ParameterMonitor
    {
        /// <summary>
        /// Delegate field raised with the monitor itself after each sample has been appended.
        /// </summary>
        public ParameterMonitorUpdate OnUpdatedMonitor;
        #region Long Term Timing Management

       
        public abstract LongTermTest_TimingManager GetMeasurementTiming();
        public abstract void SetLongTermTimingMaster(LongTermTest_TimingManager master);
        #endregion

        #region Data Clear
        public abstract void ClearData();
        #endregion

        #region Parameter Selection
        public abstract ParameterIdentifyer[] GetPossibleParameters();
        public abstract LinkedList<ParameterIdentifyer> GetPossibleParameterList();

        public abstract ParameterIdentifyer[] GetMonitoredParameters();
        /// <summary>
        /// Chooses which of the possible parameters are recorded from now on.
        /// </summary>
        public abstract void Setup(ParameterIdentifyer[] monitoredParameters);

        #endregion

        #region Data Collection

        public abstract TimeSeriesGroup GetCollectedData();
        public abstract ITimeSeries[] GetTimeSeriesData();
        #endregion

        /// <summary>
        /// Input gathering: From Spectrum Device.
        /// </summary>
        public abstract void Update(ISpectrumDevice device);

        /// <summary>
        /// Input gathering: From Analysis Result.
        /// </summary>
        public abstract void Update(AnalysisResult analysisResult);
       
    }

    /// <summary>
    /// Shared state for monitors. A subclass constructor fills m_possibleParameters,
    /// m_timingManager and m_includeDebugParameters. Setup then calls the subclass's
    /// SetupTimeSeriesData to build m_data.
    /// </summary>
    public abstract class AbstractParameterMonitor : ParameterMonitor
    {
        protected ParameterIdentifyer[] m_possibleParameters;
        protected ParameterIdentifyer[] m_monitoredParameters;
        /// <summary>
        /// Read by ShouldIncludeThisParameter, so it must be set before the possible parameters are
        /// listed.
        /// </summary>
        protected bool m_includeDebugParameters;
        #region Data Collection

        protected TimeSeriesGroup m_data;
        protected LongTermTest_TimingManager m_timingManager;

        protected abstract void SetupTimeSeriesData();
        #endregion

        public override LongTermTest_TimingManager GetMeasurementTiming()
        {
            return m_timingManager;
        }
        public override void SetLongTermTimingMaster(LongTermTest_TimingManager master)
        {
            // Only the interval and duration limits come from the master; this monitor's own first
            // and last stamps stay separate.
            this.m_timingManager.SetMaster(master);
        }


        #region Data Clear
        public override void ClearData()
        {
            // Empties every collected series and resets the timing, so the next accepted stamp
            // starts a new measurement with duration zero.
            this.GetCollectedData().Clear();
            this.m_timingManager.ClearData();

        }
        #endregion

        #region Parameter Selection


        

        public override ParameterIdentifyer[] GetPossibleParameters()
        {
            return m_possibleParameters;
        }

        /// <returns>Returns a new list consisting of pointers to the same items as m_possibleParameters.</returns>
        public override LinkedList<ParameterIdentifyer> GetPossibleParameterList()
        {
            // With no possible parameters the result is null rather than an empty list.
            if (null == m_possibleParameters)
                return null;
            LinkedList<ParameterIdentifyer> list = new LinkedList<ParameterIdentifyer>();
            ParameterIdentifyer[] parameters = this.m_possibleParameters;
            for (int i = 0; i < parameters.Length; i++)
            {
                ParameterIdentifyer param = parameters[i];
                list.AddLast(param);
            }

            return list;
        }

        /// <summary>
        /// Throws ArgumentException on a null or empty array and on any entry not found among the
        /// possible parameters. Otherwise it keeps the caller's array reference and rebuilds
        /// m_data, which drops the data collected so far.
        /// </summary>
        public override void Setup(ParameterIdentifyer[] monitoredParameters)
        {
            if (null != monitoredParameters && 0 != monitoredParameters.Length)
            {

                // check monitoredParameters is a subset of m_possibleParameters
                if (!IsSubSet(monitoredParameters, m_possibleParameters))
                    throw new ArgumentException("The provided set of parameters are not a subset of available parameters");

                // Stored only after the subset check passes, so a rejected call leaves the
                // previous selection in place.
                m_monitoredParameters = monitoredParameters;

                // set up time series data containers.
                SetupTimeSeriesData();

            }
            else
                throw new ArgumentException("No parameters passed to ParameterMonitor_AnalysisResult::Setup.");
        }

        public override ParameterIdentifyer[] GetMonitoredParameters()
        {
            return m_monitoredParameters;
        }
        #endregion




        #region Collected Data
        public override TimeSeriesGroup GetCollectedData()
        {
            return m_data;
        }

        public override ITimeSeries[] GetTimeSeriesData()
        {
            if (null != m_data)
                return m_data.GetTimeSeriesData();
            else
                return null;
        }

        protected bool ShouldIncludeThisParameter(MonitorableParameterAttribute param)
        {
            // A non-debug parameter is always included; a debug parameter is included only when
            // m_includeDebugParameters is true.
            return ! param.Debug || this.m_includeDebugParameters;
        }
        #endregion

       
        #region Helper Functions


        /// <param name="subSet">
        /// An array representing a possible subset of majorSet.</param>
        /// <param name="majorSet">
        /// The array that subSet is checked against.</param>
        /// <returns> Returns true IF and ONLY IF subSet is a subset of mojorSet.</returns>
        private bool IsSubSet(ParameterIdentifyer[] subSet, ParameterIdentifyer[] majorSet)
        {
            // Each element of subSet is searched linearly in majorSet using
            // ParameterIdentifyer.Equals. Matching goes by category, description and name, so an
            // identifier built separately with the same three strings counts as present.
            // Duplicates in subSet pass.
            for (int j = 0; j < subSet.Length; j++)
            {
                ParameterIdentifyer subElement = subSet[j];
                bool found = false;
                for (int i = 0; i < majorSet.Length; i++)
                {
                    ParameterIdentifyer majorElement = majorSet[i];
                    if (subElement.Equals(majorElement))
                    {
                        found = true;
                        break;
                    }
                }
                if (!found)
                    return false; // there have been no match for subElement.  IE subSet in not a subset of majorSet.
            }



            return true; // true only if IsSubSet(subSet,majorSet) is true
        }

        #endregion
    }


    /// <summary>
    /// Describes one readable member of a result type: its name, value type, unit code and
    /// category. In GetParameterValue, IsField chooses between reading a field and reading a
    /// property.
    /// </summary>
    public class ParameterIdentifyer
    {
        public bool Debug;
        public string Category;

        public string parameterName;
        public string description;
        public Type type;
        public bool IsField;
        public uint unit;
        public bool Enabled;

        public ParameterIdentifyer(string category, string d, string pName, Type t, uint u)
        {
            description = d;
            parameterName = pName;
            type = t;
            unit = u;
            this.Category = category;
            Enabled = true;
            Debug = false;
        }

        /// <summary>
        /// This is an overload, not an override of Object.Equals, so only calls typed to
        /// ParameterIdentifyer (such as IsSubSet) use it. Type, unit and IsField are not compared.
        /// </summary>
        public bool Equals(ParameterIdentifyer other)
        {
            return (this.Category == other.Category
                 && this.description == other.description
                 && this.parameterName == other.parameterName);
        }

        public override string ToString()
        {
            // The description doubles as the display text.
            return description;
        }

        /// <summary>
        /// Array identifiers override this to return true.
        /// </summary>
        public virtual bool IsArray()
        {
            return false;
        }
    }

    public class ParameterIdentifyer_XAxisRange : ParameterIdentifyer
    {
        /// <summary>
        /// Range limits and unit carried with the identifier; nothing in this code sets them.
        /// </summary>
        public double XMin;
        public double XMax;
        public Unit XLimitUnit;

        public ParameterIdentifyer_XAxisRange(string category, string d, string pName, Type t, uint u)
            : base(category, d, pName, t, u)
        {
            // Starts as a field. The reflection listing later sets IsField to match the member it
            // actually found.
            this.IsField = true;
        }
    }
    public class ParameterIdentifyer_ISpectrumDevice : ParameterIdentifyer
    {
        /// <summary>
        /// Set from the class attribute's InputType when the result takes a spectrum device as
        /// input.
        /// </summary>
        public Type deviceType;
        public ParameterIdentifyer_ISpectrumDevice(string category, string d, string pName, Type t, uint u)
            : base(category, d, pName, t, u)
        {
            this.IsField = true;
        }
    }

    public partial class ParameterArrayIdentifyer_XAxisRange : ParameterIdentifyer_XAxisRange, ParameterArrayIdentifyer
    {
        public override bool IsArray()
        {
            return true;
        }

        string _lengthParameterName;
        /// <summary>
        /// Left at 0 unless the property is set.
        /// </summary>
        uint _maxParamNum;

        public ParameterArrayIdentifyer_XAxisRange(string category, string d, string pName, Type t, uint u, string lengthParameter)
            : base(category, d, pName, t, u)
        {
            _lengthParameterName = lengthParameter;
        }
        /// <summary>
        /// Name of the property on the result whose value gives the element count read by
        /// GetParameterValue.
        /// </summary>
        public virtual string lengthParameterName
        {
            get { return _lengthParameterName; }
            set { _lengthParameterName = value; }
        }
        public virtual uint MaxParamNum { get { return _maxParamNum; } set { _maxParamNum = value; } }
    }
    public partial class ParameterArrayIdentifyer_ISpectrumDevice : ParameterIdentifyer_ISpectrumDevice, ParameterArrayIdentifyer
    {
        public override bool IsArray()
        {
            return true;
        }
        string _lengthParameterName;
        uint _maxParamNum;

        public ParameterArrayIdentifyer_ISpectrumDevice(string category, string d, string pName, Type t, uint u, string lengthParameter)
            : base(category, d, pName, t, u)
        {
            _lengthParameterName = lengthParameter;
        }
        public virtual string lengthParameterName
        {
            get { return _lengthParameterName; }
            set { _lengthParameterName = value; }
        }
        public virtual uint MaxParamNum { get { return _maxParamNum; } set { _maxParamNum = value; } }

    }


    /// <summary>
    /// Fixed number of series slots plus one shared timestamp series. The slots are filled in order
    /// by AddTimeSeries, and Append needs one value per slot in slot order.
    /// </summary>
    public class TimeSeriesGroup
    {
        TimeStampSeries m_time;
        ITimeSeries[] m_data;
        public TimeSeriesGroup(int groupSize)
        {
            m_data = new ITimeSeries[groupSize];
            m_time = new TimeStampSeries();
        }

        public void Clear()
        {
            // Resets the timestamp count without reallocating it, and clears only the slots that
            // have been filled.
            m_time.m_dataLength = 0;
            ITimeSeries[] members = this.m_data;
            for (int i = 0; i < members.Length; i++)
            {
                ITimeSeries member = members[i];
                if (null != member)
                    member.Clear();

            }

        }


        public void AddTimeSeries(ITimeSeries seriesMember)
        {
            // Fills the first empty slot. For example, with a group size of 3, the fourth call
            // finds no null slot and throws.
            for (int indx = 0; indx < m_data.Length; ++indx)
            {
                if (null == m_data[indx])
                {
                    m_data[indx] = seriesMember;
                    return; // item added.
                }
            }

            throw new Exception(String.Format("TimeSeriesGroup is already filled with {0:D} members.", m_data.Length));
        }

        public void Append(object[] values, DateTime TimeStamp)
        {
            // The values must be in the same order as the slots, and every slot must already hold
            // a series, since each is called in turn.
            if (values.Length != m_data.Length)
                throw new ArgumentException("Number of parameters pass to TimeSeriesGroup::Append does not match size of group. ");

            ITimeSeries[] series = m_data;
            for (int i = 0; i < series.Length; i++)
            {
                ITimeSeries group = series[i];
                object value = values[i];
                group.Append(value);
            }

            // The timestamp is added after all the values, once per Append.
            m_time.Append(TimeStamp);
        }

        public ITimeSeries[] GetTimeSeriesData() { return m_data; }

        /// <summary>
        /// Gives the time offset in seconds of sample index from the timestamp series; the uint
        /// index is cast to int.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("TimeOffset")]
        public virtual float this[uint index]
        {
            get { return this.m_time.m_diffTime_seconds[(int)(index)]; }
        }
    }
    public class TimeOutException : Exception
    {
        public TimeOutException()
        { }
    }
    /// <summary>
    /// Decides which timestamps are recorded. An interval limit of 0 admits every later stamp, and
    /// a duration limit of 0 or less never times out.
    /// </summary>
    public class LongTermTest_TimingManager : ILongTermTestTiming
    {
        public LongTermTest_TimingManager()
        {
            m_updateLimit_ms = 0;
            m_durationLimit_minutes = 0;
        }

        public void SetMaster(LongTermTest_TimingManager parent)
        {
            this.m_master = parent;
        }



        LongTermTest_TimingManager m_master;
        double m_updateLimit_ms;
        double m_durationLimit_minutes;
        TimeSpan m_measurementDuration;


        /// <summary>
        /// Boxed DateTime values, where null means no stamp has been accepted yet; they are unboxed
        /// with a DateTime cast before use.
        /// </summary>
        ValueType m_firstUpdateTimeStamp;
        ValueType m_lastUpdateTimeStamp;

        public virtual double UpdateInterval_ms
        {
            get
            {
                // Whenever a master is set, its value wins. The setter writes only the local
                // value, which has no effect until the master is cleared.
                if (null != m_master)
                    return m_master.UpdateInterval_ms;
                else
                    return m_updateLimit_ms;
            }
            set
            {
                m_updateLimit_ms = value;
            }
        }

        public virtual double DurationLimit_minutes
        {
            get
            {
                if (null != m_master)
                    return m_master.DurationLimit_minutes;
                else
                    return m_durationLimit_minutes;
            }
            set
            {
                m_durationLimit_minutes = value;
            }
        }

        public void ClearData()
        {
            // The next ShouldUpdateNow call then restarts the measurement; m_measurementDuration
            // keeps its old value until that call.
            m_firstUpdateTimeStamp = null;
            m_lastUpdateTimeStamp = null;
        }

        public virtual TimeSpan GetMeasurementDuration() { return m_measurementDuration; }

        /// <summary>
        /// True for the first time stamp and for every later one at least UpdateInterval_ms after
        /// the last accepted one; accepted stamps extend the measurement duration. Once the
        /// duration passes a set DurationLimit_minutes, TimeOutException is thrown.
        /// </summary>
        public bool ShouldUpdateNow(DateTime timeStamp)
        {
            if (null == m_firstUpdateTimeStamp)
            {
                m_firstUpdateTimeStamp = timeStamp;
                m_lastUpdateTimeStamp = timeStamp;
                m_measurementDuration = TimeSpan.Zero;
                return true;
            }
            // A stamp that is not later is the spectrum already taken, analysed once more.
            double sinceLast_ms = (timeStamp - (DateTime)m_lastUpdateTimeStamp).TotalMilliseconds;
            // For example, with a 1000 ms interval and the last stamp at t, a stamp at t+0.6 s is
            // refused and one at t+1.2 s is accepted and becomes the new last stamp.
            if (sinceLast_ms <= 0 || sinceLast_ms < UpdateInterval_ms)
            {
                return false;
            }
            // The stamp is recorded before the duration check. With a 5 minute limit, a stamp 5
            // min 1 s after the first is stored, and then TimeOutException is thrown.
            m_lastUpdateTimeStamp = timeStamp;
            m_measurementDuration = timeStamp - (DateTime)m_firstUpdateTimeStamp;
            if (DurationLimit_minutes > 0 && m_measurementDuration.TotalMinutes > DurationLimit_minutes)
            {
                throw new TimeOutException();
            }
            return true;
        }
    }

    /// <summary>
    /// Builds fresh monitors from the registered analysis manager and input. Each Get call creates
    /// new monitors, so state from earlier calls is not shared.
    /// </summary>
    public class LongTermParameterManager
    {
        public LongTermParameterManager()
        {
            m_analysisInput = null;
            m_analysisManager = null;
        }

        AnalysisInputDataSet m_analysisInput;
        public void RegisterAnalysisInput(AnalysisInputDataSet analysisInput)
        {
            m_analysisInput = analysisInput;
        }

        AnalysisManager m_analysisManager;
        public void RegisterAnalysisManager(AnalysisManager analysisManager)
        {
            m_analysisManager = analysisManager;
        }

        public Dictionary<FTSCommon.IAnalysisMode, ParameterMonitor_AnalysisResult> GetAnalysisParameters(bool addDebugParameters)
        {
            // Returns null until RegisterAnalysisManager has been given a manager.
            if (null == this.m_analysisManager)
                return null;

            FTSCommon.IAnalysisMode[] analysisModes = m_analysisManager.GetAllAnalysisModes();
            Dictionary<FTSCommon.IAnalysisMode, ParameterMonitor_AnalysisResult> analysisParameters =
                new Dictionary<IAnalysisMode, ParameterMonitor_AnalysisResult>();
            for (int i = 0; i != analysisModes.Length; ++i)
            {
                FTSCommon.IAnalysisMode mode = analysisModes[i];

                // Assignment by indexer means a mode listed twice keeps the monitor created last.
                analysisParameters[mode] = new ParameterMonitor_AnalysisResult(mode.Result, addDebugParameters);
            }

            return analysisParameters;
        }

        public Dictionary<ISpectrumDevice, ParameterMonitor_DeviceStatus> GetDeviceParameters(bool addDebugParameters)
        {
            // Null is returned unless the input, its device manager and a non-empty device list
            // are all present; an empty device list also gives null.
            if (null != this.m_analysisInput &&
                null != m_analysisInput.deviceMgr)
            {

                LinkedList<ISpectrumDevice> deviceList = m_analysisInput.deviceMgr.GetAllSpectrumDevices();
                if (null != deviceList &&
                    0 != deviceList.Count)
                {
                    Dictionary<ISpectrumDevice, ParameterMonitor_DeviceStatus> deviceParameters =
                       new Dictionary<ISpectrumDevice, ParameterMonitor_DeviceStatus>();
                    foreach (ISpectrumDevice device in deviceList)
                    {
                        deviceParameters[device] = new ParameterMonitor_DeviceStatus(device, addDebugParameters);
                    }
                    return deviceParameters;
                }
            }

            return null;

        }
    }

    public partial class ParameterMonitor_AnalysisResult : AbstractParameterMonitor
    {
        private FTSCommon.AnalysisResult m_analysisResult;
        /// <summary>
        /// Captured once. Update then accepts only results of exactly this runtime type, not
        /// subclasses.
        /// </summary>
        private Type m_analysisResultType;

        public ParameterMonitor_AnalysisResult(FTSCommon.AnalysisResult analysisResult, bool includeDebugParameters)
        {
            m_analysisResult = analysisResult;
            m_analysisResultType = analysisResult.GetType();
            // Set before SetupPossibleParameters, because the listing filters members through
            // ShouldIncludeThisParameter.
            m_includeDebugParameters = includeDebugParameters;
            m_timingManager = new LongTermTest_TimingManager();
            SetupPossibleParameters(m_analysisResultType);
        }

        #region Object Overrides
        public override string ToString()
        {
            // Falls back to the result's type name when it has no description.
            if (!String.IsNullOrEmpty(m_analysisResult.Description))
                return m_analysisResult.Description;

            return m_analysisResultType.ToString();
        }
        #endregion

        #region AbstractParameterMonitor methods
        public override void Update(FTSCommon.ISpectrumDevice device)
        {
            // Device updates are ignored; this monitor reads only analysis results.
            return; // this monitor does not monitor a spectrum device.
        }

        public override void Update(FTSCommon.AnalysisResult analysisResult)
        {
            // The && means the timing manager sees only stamps of matching results, and a
            // TimeOutException thrown here is not caught below. Exceptions inside the try,
            // including those from Update before Setup, are written to debug output only. By then
            // the timing manager has already accepted the stamp.
            if (analysisResult.GetType() == m_analysisResultType &&
                this.m_timingManager.ShouldUpdateNow(analysisResult.TimeStamp))
                try
                {
                    
                    
                    // Fetch parameter values
                    object[] values = new object[m_monitoredParameters.Length];
                    for (int i = 0; i < m_monitoredParameters.Length; ++i)
                    {
                        // Values are read in the same order as m_monitoredParameters, which is the
                        // slot order built by SetupTimeSeriesData.
                        values[i] = GetParameterValue(analysisResult, m_monitoredParameters[i]);
                    }

                    // Add New stuff to time series.
                    m_data.Append(values, analysisResult.TimeStamp);

                    // Fire update event
                    if (null != OnUpdatedMonitor)
                        OnUpdatedMonitor(this);

                }
                catch (Exception exp)
                {
                    Debug.WriteLine(exp);
                }

        }

        protected override void SetupTimeSeriesData()
        {
            // The group is sized to the monitored parameters, so each AddTimeSeries below finds a
            // free slot.
            m_data = new FTSTimeSeries.TimeSeriesGroup(m_monitoredParameters.Length);
            ParameterIdentifyer[] parameters = this.m_monitoredParameters;
            for (int i = 0; i < parameters.Length; i++)
            {
                ParameterIdentifyer field = parameters[i];
                FTSTimeSeries.ITimeSeries pData = null;
                // The array identifier types implement ParameterArrayIdentifyer, so they get an
                // array series; every other identifier gets a scalar series.
                if (field as ParameterArrayIdentifyer != null)
                {
                    pData = new TimeSeriesArray(field.type, m_data, 2048);
                }
                else
                {
                    pData = new TimeSeries(field.type, this.m_data);
                }
                pData.Unit = FTSCommon.Unit.Create((int)field.unit);
                // For example, description "Peak" in category "Wavemeter" gives the name "Peak
                // from Wavemeter".
                pData.Name = field.description + " from " + field.Category;

                m_data.AddTimeSeries(pData);
            }
        }
        #endregion

        #region Private Helper Functions
        /// <summary>
        /// Lists the fields first, then the scalar properties, then the array length property, then
        /// the array properties. m_possibleParameters stays null if the type has no
        /// AnalysisOutputClassAttribute or no member qualifies.
        /// </summary>
        private void SetupPossibleParameters(Type typeOfAnalysisResult)
        {
            this.m_possibleParameters = null;

            // Access Class Attribute 
            object[] customAttributes = typeOfAnalysisResult.GetCustomAttributes(typeof(AnalysisOutputClassAttribute), true);
            if (customAttributes.Length != 0)
            {
                // Only the first class attribute found, including inherited ones, is used.
                AnalysisOutputClassAttribute classAttribute = (AnalysisOutputClassAttribute)customAttributes[0];
                string category = classAttribute.AnalysisModeName;

                // List Scalar Results
                LinkedList<ParameterIdentifyer> list = ListScalarResults(typeOfAnalysisResult, classAttribute, category);

                // List Array Results
                LinkedList<ParameterIdentifyer> arrayList = ListArrayResults(typeOfAnalysisResult, classAttribute, category);
                if (null != arrayList)
                {
                    foreach (ParameterIdentifyer pInfo in arrayList)
                    {
                        list.AddLast(pInfo);
                    }
                }

                // convert to array
                if (list.Count > 0)
                {
                    ParameterIdentifyer[] result = new ParameterIdentifyer[list.Count];
                    this.m_possibleParameters = result;
                    list.CopyTo(result, 0);
                }
            }
        }

        /// <summary>
        /// Reads one sample. For an array, it reads the length property, which must return an int
        /// because the boxed value is unboxed straight to int. It then reads the named property
        /// once per index from 0 to length-1 with a single index argument and returns an object
        /// array. Scalars are read as a field or a property according to IsField.
        /// </summary>
        private Object GetParameterValue(AnalysisResult source,
            ParameterIdentifyer field)
        {
            Type type = source.GetType();

            // Array Case
            ParameterArrayIdentifyer arrayParam = field as ParameterArrayIdentifyer;
            if (null != arrayParam)
            {

                int length = (int)type.GetProperty(arrayParam.lengthParameterName).GetValue(source, null);
                System.Reflection.PropertyInfo getArrayValue = type.GetProperty(field.parameterName);
                object[] indxParam = new object[1];
                object[] value = new object[length];

                for (int i = 0; i < length; ++i)
                {
                    indxParam[0] = i;
                    value[i] = getArrayValue.GetValue(source, indxParam);
                }


                return value;
            }

            // Scalar Case
            if (field.IsField)
                return type.GetField(field.parameterName).GetValue(source);
            else
                return type.GetProperty(field.parameterName).GetValue(source, null);

        }

        private LinkedList<ParameterIdentifyer> ListScalarResults(Type typeOfAnalysisResult, AnalysisOutputClassAttribute classAttribute, string category)
        {
            LinkedList<ParameterIdentifyer> list = new LinkedList<ParameterIdentifyer>();

            // Only public members are listed, and each must carry exactly one
            // AnalysisResultAttribute (inherited ones are counted).
            System.Reflection.FieldInfo[] primitives = typeOfAnalysisResult.GetFields();
            for (int i = 0; i < primitives.Length; ++i)
            {
                System.Reflection.FieldInfo field = primitives[i];
                object[] resultAttribute = field.GetCustomAttributes(typeof(AnalysisResultAttribute), true);
                if (resultAttribute.Length == 1)
                {
                    AnalysisResultAttribute result = (AnalysisResultAttribute)resultAttribute[0];
                    if(this.ShouldIncludeThisParameter(result))
                    {
                        ParameterIdentifyer pInfo = CreateParameterIdentifyer(classAttribute, category, result, field.Name, field.FieldType);
                        // IsField records how GetParameterValue must read this member and replaces
                        // the constructor's default.
                        pInfo.IsField = true;


                        // Add to list
                        list.AddLast(pInfo);
                    }
                }
            }

            System.Reflection.PropertyInfo[] properties = typeOfAnalysisResult.GetProperties();
            for (int i = 0; i < properties.Length; ++i)
            {
                System.Reflection.PropertyInfo property = properties[i];
                object[] resultAttribute = property.GetCustomAttributes(typeof(AnalysisResultAttribute), true);
                if (resultAttribute.Length == 1)
                {
                    AnalysisResultAttribute result = (AnalysisResultAttribute)resultAttribute[0];
                    if(this.ShouldIncludeThisParameter(result))
                    {
                        ParameterIdentifyer pInfo = CreateParameterIdentifyer(classAttribute, category, result, property.Name, property.PropertyType);
                        pInfo.IsField = false;

                        // Add to list
                        list.AddLast(pInfo);
                    }
                }
            }

            return list;
        }
        
        /// <summary>
        /// Returns null when no single length property is found. Otherwise the list begins with the
        /// length identifier, if it passed the debug filter, followed by every array property tied
        /// to that length property by name.
        /// </summary>
        private LinkedList<ParameterIdentifyer> ListArrayResults(Type typeOfAnalysisResult, AnalysisOutputClassAttribute classAttribute, string category)
        {
            LinkedList<ParameterIdentifyer> list = new LinkedList<ParameterIdentifyer>();

            System.Reflection.PropertyInfo indx = FindArrayLengthParameter(list, typeOfAnalysisResult, classAttribute, category);
            if (null == indx)
                return null; // no indexing array was found.

            System.Reflection.PropertyInfo[] properties = typeOfAnalysisResult.GetProperties();
            for (int i = 0; i < properties.Length; ++i)
            {
                System.Reflection.PropertyInfo property = properties[i];
                // Only properties are searched; fields carrying the array attribute are not
                // listed.
                object[] resultAttribute = property.GetCustomAttributes(typeof(AnalysisResultArrayAttribute), true);
                if (resultAttribute.Length == 1)
                {
                    AnalysisResultArrayAttribute result = (AnalysisResultArrayAttribute)resultAttribute[0];
                    if(this.ShouldIncludeThisParameter(result))
                    {
                        ParameterArrayIdentifyer_XAxisRange pInfo = new ParameterArrayIdentifyer_XAxisRange(category, result.Description, property.Name, property.PropertyType, result.Unit, indx.Name);
                        pInfo.IsField = false;


                        // Add to list
                        list.AddLast(pInfo);
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Adds an identifier for each included length property to pList and returns the last
        /// property found. pList arrives empty, so a count other than 1 means either two included
        /// length properties or one that the debug filter dropped. In both cases the result is
        /// null, and the caller then lists no array results at all.
        /// </summary>
        private System.Reflection.PropertyInfo FindArrayLengthParameter(LinkedList<ParameterIdentifyer> pList, Type typeOfAnalysisResult, AnalysisOutputClassAttribute classAttribute, string category)
        {
            System.Reflection.PropertyInfo result = null;
            System.Reflection.PropertyInfo[] properties = typeOfAnalysisResult.GetProperties();
            for (int i = 0; i < properties.Length; ++i)
            {
                System.Reflection.PropertyInfo property = properties[i];
                object[] resultAttribute = property.GetCustomAttributes(typeof(AnalysisResultArrayLengthAttribute), true);
                if (resultAttribute.Length == 1)
                {
                    result = property;

                    AnalysisResultArrayLengthAttribute length = (AnalysisResultArrayLengthAttribute)resultAttribute[0];

                    if (this.ShouldIncludeThisParameter(length)) // only include it in the parameter list if it is not debug or if we are including debug.
                    {
                        ParameterIdentifyer_XAxisRange indxInfo = new ParameterIdentifyer_XAxisRange(category, length.Description, property.Name, property.PropertyType, 0);
                        indxInfo.IsField = false;

                        pList.AddLast(indxInfo);
                    }
                }

            }

            if (pList.Count != 1)
            {
                // There must be only one indexing parameter
                return null;
            }

            return result;
        }

        /// <summary>
        /// Chooses the identifier subclass from the class attribute's input category. A
        /// spectrum-device input also records the class attribute's InputType, and any other
        /// category gets the plain base identifier.
        /// </summary>
        private ParameterIdentifyer CreateParameterIdentifyer(AnalysisOutputClassAttribute classAttribute, string category, AnalysisResultAttribute result, string name, Type type)
        {
            ParameterIdentifyer pInfo;
            if (classAttribute.InputCategory == (uint)AnalysisResultInputCategory.XAxisRange)
            {
                pInfo = new ParameterIdentifyer_XAxisRange(category, result.Description, name, type, result.Unit);
            }
            else if (classAttribute.InputCategory == (uint)AnalysisResultInputCategory.SpectrumDevice)
            {
                ParameterIdentifyer_ISpectrumDevice device = new ParameterIdentifyer_ISpectrumDevice(category, result.Description, name, type, result.Unit);
                device.deviceType = classAttribute.InputType;
                pInfo = device;
            }
            else
            {
                pInfo = new ParameterIdentifyer(category, result.Description, name, type, result.Unit);
            }

            // The debug flag is copied from the member's attribute.
            pInfo.Debug = result.Debug;

            return pInfo;
        }
        #endregion


    }
}
