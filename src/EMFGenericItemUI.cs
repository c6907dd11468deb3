/*
 * Hosts an EMF display as a generic UI item: it builds the screen chosen by the "EMFUI" app
 * setting, wires the screen's user events to handlers that serialize ControlRequestItem objects to
 * XML and raise RequestResponse, and routes XML replies back into the screen through
 * ReturnedRequestResponse. Once the control exists, a background thread sends the startup
 * requests, starts a periodic status timer and sends a first status request. The StatusRequestSent
 * flag, guarded by m_objLock, is shared by the timer, the refresh handler and the response
 * dispatcher. GetEMFStatus replies are applied only while the flag is set, and timer ticks skip
 * sending while it is set. Every RequestResponse invocation runs under m_OneRequest_at_a_time, so
 * only one runs at a time.
 */
using System;
using System.Collections.Generic;
using Agilent.RapidControl.GenericInterfaces;
using System.Windows.Forms;
using Agilent.RapidControl;
using System.Resources;
using System.ComponentModel;
using Agilent.Analytical.GC7890.Driver.EMFNameSpace;
using Agilent.Analytical.WS7890.Client;
using System.Diagnostics;
using Agilent.Analytical.GC7890;
using Agilent.RapidControl.Types;
using System.Threading;

[assembly: CLSCompliant(false)]
namespace Agilent.Analytical.GC7890.Driver.EMFNameSpace
{
	/// <summary>
	/// Exposed as a check-style item that is always enabled with mode EMPTY, and its name equals
	/// its caption.
	/// </summary>
	public class EMFGenericItemUI : IRCGenericItemUI
	{
		/// <summary>
		/// Shared by all instances. SourceLevels.All passes every event type on to whatever
		/// listeners are configured for the "EMF7890" source.
		/// </summary>
		static TraceSource tsEMF = new TraceSource("EMF7890", SourceLevels.All);
		private EMFUIInterface m_EMFScreen;
		/// <summary>
		/// Created only in InitialRequests. GenerateEMFStatusRequest checks it for null before
		/// sending, and OnUIExiting disposes it without clearing the field.
		/// </summary>
		private System.Threading.Timer m_EMFRequestGenerator;
		/// <summary>
		/// Default status period in seconds, used when "EMFFrequency" is missing or not an integer.
		/// The timer takes milliseconds, so 60 becomes 60000.
		/// </summary>
		static int EMFRequestInterval = 60; //seconds

		/// <summary>
		/// Backing field for StatusRequestSent; it is read and written only through that property,
		/// so every access holds m_objLock.
		/// </summary>
		bool m_EMFStatusRequestSent;

		/// <summary>
		/// The last non-empty status XML applied to the screen. While it is empty, the next valid
		/// status reply also calls setupUIComponents, which is why CreateControl resets it.
		/// </summary>
		string lastEMFStatus;
		object m_objLock = new object();
		string m_SerialNumber;
		/// <summary>
		/// Serializes RequestResponse calls coming from the per-request threads, the timer thread
		/// and the InitialRequests thread.
		/// </summary>
		object m_OneRequest_at_a_time = new object();
		string m_ModelNumber;

		/// <summary>
		/// Latest CheckOwnership result; it is forwarded to the screen whenever it arrives.
		/// </summary>
		bool m_hasOwnership;
		GC_Configuration m_GCConfig;
		/// <summary>
		/// Replaced on every GetEMFMetaData reply; only its List is handed to the screen.
		/// </summary>
		ListHolder<_EMF_MetaData> m_MetaData;

		public EMFGenericItemUI()
			:
			base()
		{
			m_EMFScreen = null;

			m_EMFStatusRequestSent = false;
			lastEMFStatus = String.Empty;
			m_SerialNumber = String.Empty;
			m_ModelNumber = String.Empty;
			m_hasOwnership = false;
			m_GCConfig = null;
		}

		#region IRCGenericItemUI Members
		public event CloseEventHandler Close;

		public event ObjectChangedEventHandler Changed;

		public bool IsCheckStyleItem
		{
			get { return true; }
		}

		public string Description
		{
			get { return EMFUtility.EMF_Screen_Description; }
		}

		public string ID
		{
			get { return EMFUtility.EMF_Screen_Id; }
		}

		public bool Enabled
		{
			get { return true; }
		}

		public string Name
		{
			get { return Caption; }
		}

		public string Caption
		{
			get { return EMFUtility.EMF_Screen_Caption; }
		}

		public EUIMode Mode
		{
			get { return EUIMode.EMPTY; }
		}

		public bool CanClose()
		{
			// The trace is written only when a screen exists, but true is returned in either case.
			if (m_EMFScreen != null)
				tsEMF.TraceEvent(TraceEventType.Verbose, 0, "CanClose returning true.");
			return true;
		}

		public IRCIFBase CreateControl()
		{
			using (new ScopeTracer(tsEMF, "CreateControl"))
			{
				try
				{
					// A screen left over from an earlier call is closed before its replacement is
					// built.
					if (m_EMFScreen != null)
					{
						m_EMFScreen.close();
						m_EMFScreen = null;
					}
					// Clearing this makes the first status reply after recreation run
					// setupUIComponents on the new screen.
					lastEMFStatus = String.Empty;

					// A missing key falls back silently to EMFTabDisplayFormat. A value matching
					// none of the three names, compared with culture-sensitive case-sensitive
					// CompareTo, falls back to it with an error trace.
					string uiSetting = System.Configuration.ConfigurationManager.AppSettings["EMFUI"];
					if (uiSetting != null)
					{
						if (uiSetting.CompareTo("EMFScreenTest") == 0)
						{
							m_EMFScreen = new EMFScreenTest();
						}
						else if (uiSetting.CompareTo("EMFScreen") == 0)
						{
							m_EMFScreen = new EMFScreen();
						}
						else if (uiSetting.CompareTo("EMFTabDisplayFormat") == 0)
						{
							m_EMFScreen = new EMFTabDisplayFormat();
						}
						else
						{
							tsEMF.TraceEvent(TraceEventType.Error, 0, "Configuration file provides Unknown EMF UI - (" + uiSetting + "). Instantiating EMFTabDisplayFormat.");
							m_EMFScreen = new EMFTabDisplayFormat();
						}
					}
					else
					{
						m_EMFScreen = new EMFTabDisplayFormat();
					}

					if (m_EMFScreen != null)
					{
						// Each user action on the screen is routed to a handler that builds and
						// sends the matching ControlRequestItem.
						m_EMFScreen.Exiting += new ExitingHandler(OnUIExiting);
						m_EMFScreen.setWarningThreshold += new SetThresholdDelg(HandleSetWarningThresholdRequest);
						m_EMFScreen.setErrorThreshold += new SetThresholdDelg(HandleSetErrorThresholdRequest);
						m_EMFScreen.AddUserDefinedEMF += new AddUserDefinedEMFDelg(HandleAddUserDefinedEMFRequest);
						m_EMFScreen.RemoveUserDefinedEMF += new RemoveUserDefinedEMFDelg(HandleRemoveUserDefinedEMFRequest);
						m_EMFScreen.RefreshEMFListRequest += new EMFRefreshRequest(HandleEMFListRefreshRequest);
						m_EMFScreen.ResetEMFRequest += new ResetEMFRequest(HandleResetEMFRequest);
						m_EMFScreen.SetDefaultThresholds += new SetDefaultThreshold(HandleSetDefaultThresholdRequest);
						// Cleared before showing so that a flag left set from an earlier screen
						// cannot block the timer or drop the first status reply.
						StatusRequestSent = false;
						m_EMFScreen.ShowUI();
					}
					tsEMF.TraceEvent(TraceEventType.Verbose, 0, "EMF Screen instance created succesfully.");
				}
				catch (Exception e)
				{
					// Any exception during construction, subscription or ShowUI yields a null
					// return, and no startup thread is started.
					tsEMF.TraceEvent(TraceEventType.Error, 0, "Failed in creating EMF Screen instance. Returning null. " + e);
					m_EMFScreen = null;
				}
				// InitialRequests sleeps and then sends synchronously, so it gets its own thread
				// and the control is returned at once.
				if (m_EMFScreen != null)
				{
					ThreadStart threadDelegate = new ThreadStart(InitialRequests);
					Thread newThread = new Thread(threadDelegate);
					newThread.Start();
				}

				return m_EMFScreen;
			}
		}

		#endregion

		#region IRCGenericIFCommonEvents Members
		[CLSCompliant(false)]
		public event DriverRequestEventHandler DriverRequest;

		[CLSCompliant(false)]
		public event LogEntryEventHandler LogEntry;
		#endregion

		#region IRCGenericIFCommonControlEvents Members
		public void ReturnedRequestResponse(string xmlResponse)
		{
			using (new ScopeTracer(tsEMF, "ReturnedRequestResponse"))
			{
				// The Type of the deserialized item selects a case below. Types not listed reach
				// the default case, which throws UnSolicitedResponseException to the caller.
				ControlResponseItem responseItem = Utility.GetFromXml<ControlResponseItem>(xmlResponse);
				switch (responseItem.Type)
				{
					#region GetEMFStatus
					case ControlResponseItemType.GetEMFStatus:
						// Status replies are accepted only while a status request is outstanding;
						// any other status reply is traced and dropped.
						if (StatusRequestSent)
						{
							EMFCommandResponse response = Utility.GetFromXml<EMFCommandResponse>(responseItem.Response);
							//If the response is present we need to procress it.
							if (response != null && !String.IsNullOrEmpty(response.Response))
							{
								//If the user does not have 'Instrument Online' permissions we display an error
								//If not we display the response
								EMFUtilityClass.InstrumentOnline = response.InstrumentOnline;
								// When the instrument is not online, the screen is given empty XML
								// and lastEMFStatus keeps its previous value.
								if (!response.InstrumentOnline)
								{
									if (EMFScreenRef != null)
									{
										EMFScreenRef.setEMFxml(String.Empty);
									}
								}
								else
								{
									EMFListHolder lHolder = Utility.GetFromXml<EMFListHolder>(response.Response);
									if (lHolder != null && lHolder.List != null && lHolder.List.Length > 0)
									{
										// setupUIComponents runs once per screen. For example, the
										// first non-empty list triggers setupUIComponents and then
										// setEMFxml, while the second triggers only setEMFxml,
										// because lastEMFStatus is no longer empty.
										if (EMFScreenRef != null && (String.IsNullOrEmpty(lastEMFStatus)))
										{
											EMFScreenRef.setupUIComponents(response.Response);
										}
										if (EMFScreenRef != null)
										{
											EMFScreenRef.setEMFxml(response.Response);
										}
										lastEMFStatus = response.Response;
									}
									else
									{
										tsEMF.TraceEvent(TraceEventType.Error, 0, "Empty GetEMFStatus response received. Ignoring it...");
									}
								}
							}
							// Cleared whether the reply had content or not, so the next timer tick
							// can send again.
							StatusRequestSent = false;
						}
						else
						{
							tsEMF.TraceEvent(TraceEventType.Error, 0, "GetEMFStatus response received when it was not requested. Ignoring it...");
						}
						break;
					#endregion

					#region SetEMFWarningThreshold
					case ControlResponseItemType.SetEMFWarningThreshold:
						// Only the warning-threshold reply is checked. A false result shows a
						// message box on the thread that delivered the reply.
						bool validSetEMFThresholdResponse = Utility.GetFromXml<Boolean>(responseItem.Response);
						if (!validSetEMFThresholdResponse)
						{
							MessageBox.Show("Calling SetEMFWarningThreshold returned negative response.");
						}
						break;
					#endregion

					#region GetLocalClock
					case ControlResponseItemType.GetLocalClock:
						LocalClockType localClockTypeResponse = null;
						try
						{
							localClockTypeResponse = Utility.GetFromXml<LocalClockType>(responseItem.Response);
						}
						catch (InvalidOperationException) { }
						// A deserialization error leaves the response null, so it skips the offset
						// update as a null result does.
						if (localClockTypeResponse == null)
						{
							break;
						}
						// The offset is stored in the static EMFUtilityClass rather than on this
						// instance.
						EMFUtilityClass.TimeZoneOffset = localClockTypeResponse.Offset;
						break;
					#endregion

					#region GetConfigurationParameter
					case ControlResponseItemType.GetConfigurationParameter:
						IdValue<string> serialNumberParameters = Utility.GetFromXml<IdValue<string>>(responseItem.Response);
						if (serialNumberParameters == null || serialNumberParameters.Id == null || serialNumberParameters.Value == null)
						{
							break;
						}

						// The Id is matched by case-insensitive prefix, so the "GC.SN" request
						// sent by InitialRequests matches. Any other Id throws.
						if (serialNumberParameters.Id.StartsWith("gc.sn", StringComparison.InvariantCultureIgnoreCase))
						{
							m_SerialNumber = serialNumberParameters.Value;
							if (m_EMFScreen != null)
								m_EMFScreen.SerialNumber = m_SerialNumber;
						}
						else
						{
							throw new UnSolicitedResponseException();
						}


						break;
					#endregion

					#region GetEMFMetaData
					case ControlResponseItemType.GetEMFMetaData:
						// Reset first, so an empty reply leaves empty metadata instead of the
						// previous list.
						m_MetaData = new ListHolder<_EMF_MetaData>();
						if (String.IsNullOrEmpty(responseItem.Response))
							break;

						try
						{
							m_MetaData = Utility.GetFromXml<ListHolder<_EMF_MetaData>>(responseItem.Response);
						}
						catch (InvalidOperationException) { m_MetaData = new ListHolder<_EMF_MetaData>(); }

						if (m_MetaData != null)
						{
							if (m_EMFScreen != null)
							{
								m_EMFScreen.MetaData = m_MetaData.List;
							}
						}

						break;
					#endregion

					#region GetGCContextualMethod
					case ControlResponseItemType.GetGCContextualMethod:
						GCContextualMethod configuration = Utility.GetFromXml<GCContextualMethod>(responseItem.Response);
						m_GCConfig = configuration.configuration.GCConfiguration;
						m_ModelNumber = configuration.configuration.ConnectionSettings.ModelName;
						// The model number is stored even when GCConfiguration is null, but the
						// screen is updated only when both the screen and GCConfiguration are
						// non-null.
						if (m_EMFScreen != null && m_GCConfig != null)
						{
							m_EMFScreen.GCConfiguration = m_GCConfig;
							m_EMFScreen.ConnectionConfiguration = configuration.configuration;
							m_EMFScreen.Model = m_ModelNumber;
							m_EMFScreen.ConnectionAddress = configuration.configuration.ConnectionSettings.ConnectionSpecification;
						}
						break;
					#endregion

					#region CheckOwnership
					case ControlResponseItemType.CheckOwnership:
						m_hasOwnership = Utility.GetFromXml<bool>(responseItem.Response);
						if (m_EMFScreen != null)
						{
							m_EMFScreen.HasGCOwnership(m_hasOwnership);
						}
						break;
					#endregion

					#region Ignored Responses
					// These replies are accepted and dropped so they do not fall into the default
					// case and throw.
					case ControlResponseItemType.EMFReset:
					case ControlResponseItemType.SetEMFDefaults:
					case ControlResponseItemType.SetEMFErrorThreshold:
					case ControlResponseItemType.AddUserDefinedEMF:
					case ControlResponseItemType.DeleteUserDefinedEMF:
						break;
					#endregion

					#region Default Case
					default:
						tsEMF.TraceEvent(TraceEventType.Warning, 0, "Unsolicited response received. Throwing UnSolicitedResponseException.. (" + xmlResponse + ")");
						throw new UnSolicitedResponseException();
					#endregion
				}
			}
		}
		#endregion

		#region IRCGenericIFCommonControl Members
		[CLSCompliant(false)]
		public event DirectControlEventHandler DirectControl;
		[CLSCompliant(false)]
		public event RequestResponseEventHandler RequestResponse;

		/// <summary>
		/// Forwards synchronously on the caller's thread.
		/// </summary>
		public void OnDirectControl(string xmlData)
		{
			if (this.DirectControl != null)
				this.DirectControl(xmlData);
		}
		/// <summary>
		/// Returns immediately, and each call starts its own thread. Separate calls therefore
		/// contend for the lock in no fixed order, so the order in which they reach RequestResponse
		/// is not guaranteed.
		/// </summary>
		public void OnRequestResponse(string xmlData)
		{
			//This needs to be done on a seperate thread.
			Thread newThread = new Thread(new ParameterizedThreadStart(RaiseEventOnThread));
			newThread.Start(xmlData);
		}

		/// <summary>
		/// Thread entry point for the asynchronous overload. A null argument sends nothing.
		/// </summary>
		void RaiseEventOnThread(object obj)
		{
			if (obj == null)
				return;

			string xmlData = (string)obj;
			using (new ScopeTracer(tsEMF, "OnRequestResponse"))
			{
				tsEMF.TraceEvent(TraceEventType.Verbose, 0, "Sending request - ( " + xmlData + " )");
				lock (m_OneRequest_at_a_time)
				{
					if (this.RequestResponse != null)
						this.RequestResponse(xmlData);
				}
			}
		}
		/// <summary>
		/// The synchronous overload; iDummy only selects it. The timer and InitialRequests use it
		/// so each send finishes before the next begins.
		/// </summary>
		public void OnRequestResponse(string xmlData, int iDummy)
		{
			using (new ScopeTracer(tsEMF, "OnRequestResponse"))
			{
				tsEMF.TraceEvent(TraceEventType.Verbose, 0, "Sending request - ( " + xmlData + " )");
				lock (m_OneRequest_at_a_time)
				{
					if (this.RequestResponse != null)
						this.RequestResponse(xmlData);
				}
			}
		}
		/// <summary>
		/// Only writes a verbose trace of the request XML.
		/// </summary>
		void OnEMFValueResetRequest(string xmlRequest)
		{
			using (new ScopeTracer(tsEMF, "OnEMFValueResetRequest"))
			{
				tsEMF.TraceEvent(TraceEventType.Verbose, 0, "EMFValue Reset Request received - " + xmlRequest);
			}
		}

		/// <summary>
		/// Timer callback, running on a thread-pool thread with a null state argument. It sends
		/// only when the timer exists and no status request is outstanding.
		/// </summary>
		void GenerateEMFStatusRequest(Object status)
		{
			using (new ScopeTracer(tsEMF, "GenerateEMFStatusRequest"))
			{
				if (m_EMFRequestGenerator != null)
				{
					if (!StatusRequestSent)
					{
						try
						{
							tsEMF.TraceEvent(TraceEventType.Information, 0, "Generating EMF Status request.");
							ControlRequestItem emfStatusRequestItem = new ControlRequestItem();
							emfStatusRequestItem.Type = ControlRequestItemType.GetEMFStatus;
							// The flag is set only for the duration of the synchronous send. A
							// GetEMFStatus reply handled during the send is applied, while one
							// handled after it returns finds the flag cleared and is dropped.
							StatusRequestSent = true;
							OnRequestResponse(Utility.PutToXml(emfStatusRequestItem), 1);
							StatusRequestSent = false;
						}
						catch (Exception e)
						{
							tsEMF.TraceEvent(TraceEventType.Error, 0, "Exception while raising the EMF Status request. " + e.Message);
							// The exception is not rethrown: on a timer thread-pool thread it would be
							// unhandled and end the process. The next tick sends again.
							StatusRequestSent = false;
						}
					}
					else
					{
						tsEMF.TraceEvent(TraceEventType.Warning, 0, "Generate request called when previous response is yet to be received.");
					}
				}
			}
		}
		/// <summary>
		/// Public, unlike the other handlers. It sends SetEMFDefaults with the serialized ID,
		/// asynchronously.
		/// </summary>
		public void HandleSetDefaultThresholdRequest(_EMF_ID_Type valueArg)
		{
			using (new ScopeTracer(tsEMF, "HandleDefaultthresholdRequest"))
			{
				ControlRequestItem request = new ControlRequestItem();
				request.Type = ControlRequestItemType.SetEMFDefaults;
				request.ParamsXml = Utility.PutToXml(valueArg);

				//Raise an event
				OnRequestResponse(Utility.PutToXml(request));
			}
		}
		void HandleSetWarningThresholdRequest(EMF_ThresholdParameterArgs valueArgs)
		{
			using (new ScopeTracer(tsEMF, "HandleSetWarningThresholdRequest"))
			{
				ControlRequestItem request = new ControlRequestItem();
				request.Type = ControlRequestItemType.SetEMFWarningThreshold;

				// The single argument is wrapped in a list holder, so the request always carries a
				// one-element list.
				EMF_ThresholdParameterArgsListHolder lHolder = new EMF_ThresholdParameterArgsListHolder(new EMF_ThresholdParameterArgs[] { valueArgs });
				request.ParamsXml = Utility.PutToXml(lHolder);

				//Raise an event
				OnRequestResponse(Utility.PutToXml(request));
			}
		}
		void HandleSetErrorThresholdRequest(EMF_ThresholdParameterArgs valueArgs)
		{
			using (new ScopeTracer(tsEMF, "HandleSetErrorThresholdRequest"))
			{
				ControlRequestItem request = new ControlRequestItem();
				request.Type = ControlRequestItemType.SetEMFErrorThreshold;

				// Built the same way as the warning request; only the request type differs.
				EMF_ThresholdParameterArgsListHolder lHolder = new EMF_ThresholdParameterArgsListHolder(new EMF_ThresholdParameterArgs[] { valueArgs });
				request.ParamsXml = Utility.PutToXml(lHolder);

				//Raise an event
				OnRequestResponse(Utility.PutToXml(request));
			}
		}
		void HandleAddUserDefinedEMFRequest(String NameArg, EMF_PRIMARY_COUNTER_TYPE primaryEMFArg)
		{
			using (new ScopeTracer(tsEMF, "HandleAddUserDefinedEMFRequest"))
			{
				ControlRequestItem request = new ControlRequestItem();
				request.Type = ControlRequestItemType.AddUserDefinedEMF;
				UserDefinedEMF_ParameterArgs userDefinedEMFArg = new UserDefinedEMF_ParameterArgs();
				userDefinedEMFArg.Description = NameArg;
				// The primary counter is sent as the enum's numeric value in text, so a member
				// whose value is 3 is sent as "3".
				userDefinedEMFArg.PrimaryCounter = ((int)(primaryEMFArg)).ToString();

				request.ParamsXml = Utility.PutToXml(userDefinedEMFArg);

				//Raise an event
				OnRequestResponse(Utility.PutToXml(request));
			}
		}
		void HandleRemoveUserDefinedEMFRequest(EMFWrapper userDefinedEMFArg)
		{
			using (new ScopeTracer(tsEMF, "HandleRemoveUserDefinedEMFRequest"))
			{
				ControlRequestItem request = new ControlRequestItem();
				request.Type = ControlRequestItemType.DeleteUserDefinedEMF;

				// Only the wrapper's Id is serialized into the request.
				request.ParamsXml = Utility.PutToXml(userDefinedEMFArg.Id);

				//Raise an event
				OnRequestResponse(Utility.PutToXml(request));
			}
		}
		void HandleResetEMFRequest(_EMF_ID_Type IDArg, _EMF_ValueType ValueArg)
		{
			using (new ScopeTracer(tsEMF, "HandleResetEMFRequest"))
			{
				ControlRequestItem request = new ControlRequestItem();
				request.Type = ControlRequestItemType.EMFReset;
				// Only the ID is serialized; ValueArg is not part of the request.
				request.ParamsXml = Utility.PutToXml(IDArg);

				//Raise an event
				OnRequestResponse(Utility.PutToXml(request));
			}
		}

		#endregion

		void HandleEMFListRefreshRequest()
		{
			tsEMF.TraceEvent(TraceEventType.Verbose, 0, "EMF Update requested by UI. Calling GenerateEMFStatusRequest.");

			ControlRequestItem request = new ControlRequestItem();
			request.Type = ControlRequestItemType.GetEMFStatus;
			request.ParamsXml = String.Empty;
			// Unlike the timer path, this send is asynchronous and the flag stays set until a
			// status reply clears it. Until then, timer ticks are skipped with a warning.
			StatusRequestSent = true;

			//Raise an event
			OnRequestResponse(Utility.PutToXml(request));
		}

		private void InitialRequests()
		{
			// Waits two seconds after control creation before sending the first startup request.
			Thread.Sleep(2000);
			//Call the method to retrieve the serial number of the GC
			ControlRequestItem requestItem = new ControlRequestItem();
			requestItem.Type = ControlRequestItemType.GetConfigurationParameter;
			requestItem.ParamsXml = "GC.SN";

			//Raise an event
			OnRequestResponse(Utility.PutToXml(requestItem), 1);
			// If no serial-number reply has been handled by the time the synchronous send returns,
			// a placeholder value is stored instead.
			if (String.IsNullOrEmpty(m_SerialNumber))
			{
				tsEMF.TraceEvent(TraceEventType.Error, 0, "Could not retrieve serial number of the GC. Using bogus as serial number for now.");
				m_SerialNumber = "bogus";
			}

			//Fire a request to obtain the GC Contextual Method
			requestItem = new ControlRequestItem();
			requestItem.Type = ControlRequestItemType.GetGCContextualMethod;
			requestItem.ParamsXml = String.Empty;
			OnRequestResponse(Utility.PutToXml(requestItem), 1);

			//Fire a request to get the metaData information about the EMFs
			requestItem = new ControlRequestItem();
			requestItem.Type = ControlRequestItemType.GetEMFMetaData;
			requestItem.ParamsXml = String.Empty;
			OnRequestResponse(Utility.PutToXml(requestItem), 1);

			//Fire a request to get the ownership of the GC
			requestItem = new ControlRequestItem();
			requestItem.Type = ControlRequestItemType.CheckOwnership;
			requestItem.ParamsXml = String.Empty;
			OnRequestResponse(Utility.PutToXml(requestItem), 1);

			//Fire a request to get the local clock of the GC
			requestItem = new ControlRequestItem();
			requestItem.Type = ControlRequestItemType.GetLocalClock;
			requestItem.ParamsXml = String.Empty;
			OnRequestResponse(Utility.PutToXml(requestItem), 1);

			// The setting overrides the default. For example, "30" gives 30 and a period of 30000
			// ms, while "abc" fails TryParse and falls back to 60.
			int frequency = EMFRequestInterval;
			string freqSetting = System.Configuration.ConfigurationManager.AppSettings["EMFFrequency"];
			if (!String.IsNullOrEmpty(freqSetting))
			{
				if (!Int32.TryParse(freqSetting, out frequency))
				{
					frequency = EMFRequestInterval;
				}
			}

			//Generate the EMF Status Requests every 'n' seconds.
			// The first tick comes one period later, as the status request below is sent now.
			m_EMFRequestGenerator = new System.Threading.Timer(new System.Threading.TimerCallback(GenerateEMFStatusRequest), null, frequency * 1000, frequency * 1000);

			requestItem = new ControlRequestItem();
			requestItem.Type = ControlRequestItemType.GetEMFStatus;
			requestItem.ParamsXml = String.Empty;
			// The same set-send-clear window as in GenerateEMFStatusRequest, so only a reply
			// handled during this send is applied.
			StatusRequestSent = true;
			OnRequestResponse(Utility.PutToXml(requestItem), 1);
			StatusRequestSent = false;
		}

		/// <summary>
		/// Called when the screen raises Exiting. It stops periodic status requests by disposing
		/// the timer.
		/// </summary>
		void OnUIExiting(Object o)
		{
			using (new ScopeTracer(tsEMF, "OnUIExiting"))
			{
				if (m_EMFRequestGenerator != null)
				{
					m_EMFRequestGenerator.Dispose();
				}
			}
		}

		/// <summary>
		/// Each read and each write takes the lock separately, so a check followed by a set
		/// elsewhere is two locked steps, not one.
		/// </summary>
		bool StatusRequestSent
		{
			get
			{
				lock (m_objLock)
				{
					return m_EMFStatusRequestSent;
				}
			}
			set
			{
				lock (m_objLock)
				{
					m_EMFStatusRequestSent = value;
				}
			}
		}

		/// <summary>
		/// Returns the current screen or null, the same value as m_EMFScreen.
		/// </summary>
		EMFUIInterface EMFScreenRef
		{
			get
			{
				if (m_EMFScreen != null)
				{
					return m_EMFScreen;
				}
				return null;
			}
		}
	}
}
