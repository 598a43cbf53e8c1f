using System;
using System.Collections.Generic;
using System.Diagnostics;

using System.Reflection;
using System.Runtime.CompilerServices;

using FTSCommon;

namespace FTSTimeSeries
{
	// ------------------------------------------------------------------- //
	public class ParameterMonitor_DeviceStatus : AbstractParameterMonitor
	{
		private ISpectrumDevice m_device;
		private Type m_deviceType;

		public ParameterMonitor_DeviceStatus(ISpectrumDevice device, bool includeDebugParameters)
		{
			m_device = device;
			m_deviceType = device.GetType();
			m_includeDebugParameters = includeDebugParameters;
			m_timingManager = new LongTermTest_TimingManager();
			SetupPossibleParameters(m_deviceType);
		}

        // ------------------------------------------------------------------- //
        public override string ToString()
        {
            return m_device.GetSerial() + "_Status";
        }

		// ----------------------------------- //
		// Handles parameters from FTSDLLs //
		// ----------------------------------- //
		public override void Update(ISpectrumDevice device)
		{
			// Only devices whose runtime type matches the type this monitor was set up for are
			// read; any other device passes by untouched.
			if (device.GetType() == m_deviceType)
			{
				DateTime now = DateTime.Now;
				// The timing manager throttles reads, so a spectrum arriving before the minimum
				// interval has passed records nothing.
				if (m_timingManager.ShouldUpdateNow(now))
				{
					try
					{
						// One timestamp is shared by every parameter in this row, so all columns
						// of a line refer to the same moment.
						DateTime parameterReadingTime = DateTime.Now;

						// Read the parameters from the device
						object[] data = new object[m_monitoredParameters.Length];
						for (int i = 0; i < m_monitoredParameters.Length; ++i)
						{
							// Values are read by name through reflection, from a property or
							// else from a public field.
							data[i] = GetParameterValue(device, m_monitoredParameters[i].parameterName);
                        }
						
						// Store the parameters 
						m_data.Append(data, parameterReadingTime);
						
						// The event fires only after the row is stored, so stream-to-disk
						// listeners already see the new line.
						if (null != OnUpdatedMonitor)
						{
							OnUpdatedMonitor(this);
						}
					}
					catch (Exception E)
					{
						// Any read failure skips the row silently, leaving every series in this
						// monitor at the same length.
						Debug.WriteLine(E);
					}
				}
			}
		}


		/// <summary>
		/// This monitor records device status only, so analysis results are ignored.
		/// </summary>
		public override void Update(AnalysisResult analysisResult) { }

		// ---------------------------------------------------------------- //
		protected override void SetupTimeSeriesData()
		{
			// One series per monitored parameter, in the same order, so data[i] in Update lands in
			// series i.
			m_data = new TimeSeriesGroup(m_monitoredParameters.Length);

			for (int i = 0; i < m_monitoredParameters.Length; ++i)
			{
				ParameterIdentifyer parameterIdentifyer = m_monitoredParameters[i];
				ITimeSeries timeSeries = new TimeSeries(parameterIdentifyer.type, m_data);

				timeSeries.Unit = Unit.Create((int)parameterIdentifyer.unit);
				timeSeries.Name = parameterIdentifyer.description + " of active device ";
				
				m_data.AddTimeSeries(timeSeries);
			}
		}
		
		/// <summary>
		/// Collects every public property and field tagged with DeviceStatusAttribute, once for
		/// each DeviceClassAttribute on the type. With two class attributes the same members are
		/// listed twice. With none, the possible parameters stay null.
		/// </summary>
		private void SetupPossibleParameters(Type typeOfDevice)
		{
			m_possibleParameters = null;
			object[] objectClasses = typeOfDevice.GetCustomAttributes(typeof(DeviceClassAttribute),true);
			if (objectClasses.Length > 0)
			{
				//Create a LinkedList to store the Parameters
				LinkedList<ParameterIdentifyer> listTable = new LinkedList<ParameterIdentifyer>();

				// For every "Spectrum_Client Device Class Type"
				for (int i = 0; i < objectClasses.Length; i++)
				{
					// Extract the device Description
					string DevicesDescription = ((DeviceClassAttribute)objectClasses[i]).DeviceTypeDescription;
     
					//Find Properties with the DeviceStatus Attribute
					PropertyInfo[] devicePropInfo = typeOfDevice.GetProperties();
					for (int j = 0; j < devicePropInfo.Length; j++)
					{
						PropertyInfo info = (PropertyInfo)devicePropInfo[j];
						object[] objectsDeviceProperty = info.GetCustomAttributes(typeof(DeviceStatusAttribute), true);
						// Members carrying zero or several status attributes are skipped.
						if (objectsDeviceProperty.Length == 1)
						{
							//Extract the attribute
							DeviceStatusAttribute deviceStatusProperty = (DeviceStatusAttribute)objectsDeviceProperty[0];

							if (ShouldIncludeThisParameter(deviceStatusProperty))
							{
								// Add a Spectrum_Client ParameterIdentifyer to the linked list
								ParameterIdentifyer_ISpectrumDevice propertyParameter = new ParameterIdentifyer_ISpectrumDevice(DevicesDescription,
																			deviceStatusProperty.Description,
																			info.Name,
																			info.PropertyType,
																			deviceStatusProperty.Unit);
								// Fields are not given the Debug flag; only properties carry it
								// over.
								propertyParameter.Debug = deviceStatusProperty.Debug;
								listTable.AddLast(propertyParameter);
							}

						}
					}
					
					// For every FieldInfo
					FieldInfo[] deviceFieldInfo = typeOfDevice.GetFields();
					for (int j = 0; j < deviceFieldInfo.Length; j++)
					{
						//Get the FieldInfo
						FieldInfo info = (FieldInfo)deviceFieldInfo[j];

						object[] objectDeviceStatus = info.GetCustomAttributes(typeof(DeviceStatusAttribute), true);
						if (objectDeviceStatus.Length == 1)
						{
							//Extract the attribute
							DeviceStatusAttribute deviceStatus = (DeviceStatusAttribute)objectDeviceStatus[0];

							if (ShouldIncludeThisParameter(deviceStatus))
							{
								//Get the info from the FieldInfo
								ParameterIdentifyer_ISpectrumDevice fieldParameter = new ParameterIdentifyer_ISpectrumDevice(DevicesDescription,
																		deviceStatus.Description,
																		info.Name,
																		info.FieldType,
																		deviceStatus.Unit);
								//Add the info to the LinkedList
								listTable.AddLast(fieldParameter);
							}
						}
					}
				}
				// Generate table of possiple parameter identifyers
				m_possibleParameters = new ParameterIdentifyer[listTable.Count];
				listTable.CopyTo(m_possibleParameters, 0);	
			}
		}
		

		/// <summary>
		/// Reads a public property of this name, or else a public field; throws if neither exists.
		/// </summary>
		private object GetParameterValue(ISpectrumDevice source, string propertyName)
		{
			PropertyInfo property = source.GetType().GetProperty(propertyName);
			object value = (null != property) ? property.GetValue(source, null) : source.GetType().GetField(propertyName).GetValue(source);
			return value;
		}
	}

}
