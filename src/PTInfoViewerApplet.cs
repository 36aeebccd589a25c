/*
 * Drives a service-request viewer popup. InitView saves the request number into view state, loads
 * the request through LoadServiceRequest, and fills three grids (inspection logs, release notes,
 * child requests) through LoadGrids. Every grid loader reads that saved number, so it must be
 * stored first. The components that back the grids are registered by SetDefaultValues and looked
 * up by ID. A lookup that returns null is treated as an expired session, which shows a message and
 * closes the view. Child applets and message boxes call back into this class through EventDelegate
 * methods.
 */
using System;
using System.Collections;

using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Security;
using Welririx.Core.EnterpriseServices;
using Welririx.HITS.CustomerService;
using Welririx.Resources;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;


namespace Welririx.HITS
{
	public class PTInfoViewerApplet : Welririx.UI.Web.InfoViewerApplet
	{
		/// <summary>
		/// IDs under which SetDefaultValues registers each business component; every later
		/// CompList.GetByID lookup uses these same strings.
		/// </summary>
		private const string m_COMPONENT_ID			= "HITSServiceRequest";
		private const string m_SERVREQCOL			= "HITSServiceRequestCollection";
		private const string m_INSPECTION_LOG		= "InspectionLog";
		private const string m_SERVREQ_RELNOTE		= "ServReqRelNote";
		private const string m_PAGE_LIST 			= "PageList";

		/// <summary>
		/// Suffix of the inspection log grid's control key; GetControlName matches keys that end
		/// with it.
		/// </summary>
		private const string m_INSPLOG_GRID_ID		= "GDPTInfoViewerApplet0";

		/// <summary>
		/// Lookup keys for localised messages; each is also the text shown when
		/// ServerApplication.Strings is null, because sMsg starts out as the key.
		/// </summary>
		private const string m_MSG_ISSUCCESSADDRELNOTE	= "IsSuccessAddRelNote";
		private const string m_MSG_ISFAILEDADDRELNOTE	= "IsFailedAddRelNote";
		private const string m_MSG_ISSUCCESSDELETERELNOTE	= "IsSuccessDeleteRelNote";
		private const string m_MSG_ISFAILEDDELETERELNOTE	= "IsFailedDeleteRelNote";
		private const string m_MSG_ISSAVEINFO				= "IsSaveInfo";	

		#region Constructor


		public PTInfoViewerApplet() 
		{
		}

		#endregion
		#region Properties

		/// <summary>
		/// Session key unique to this view instance, which carries the source ID from
		/// ReleaseNotePopUp to GetSelectedNotes.
		/// </summary>
		protected string SessionPopupSource
		{
			get {return this.VContext.InstanceId + "_SOURCE";}
		}
		
		#endregion
		#region Private and Public Methods
		
		/// <summary>
		/// To handle the 'Previous' EditBox 
		/// </summary>
		/// <param name="val"></param>
		/// <param name="windowClosed"></param>
		/// <returns></returns>
		public override Result InfoPreviousButtonClicked(object val, bool windowClosed)
		{
			Result result	= Result.Success;
			// The base class navigates first; the grids are then reloaded only when it passes back
			// a non-empty record number.
			result			+= base.InfoPreviousButtonClicked (val, windowClosed);

			//To reload if Previous exist and number pass.
			if ( val != null && val.ToString().Length > 0 )
			{
				// The value is unboxed straight to Int32, so the navigation value must be a boxed
				// int here, not a numeric string.
				this.SaveStateValue("HITSServiceRequestNumber", (Int32)val);
				result += this.LoadGrids();
			}

			return result;
		}
		/// <summary>
		/// To handle the 'Next' EditBox 
		/// </summary>
		/// <param name="val"></param>
		/// <param name="windowClosed"></param>
		/// <returns></returns>
		public override Result InfoNextButtonClicked(object val, bool windowClosed)
		{
			Result result	= Result.Success;
			result			+= base.InfoNextButtonClicked (val, windowClosed);

			//To reload if next exist and number pass
			if ( val != null && val.ToString().Length > 0 )
			{
				// Same reload as the Previous handler: the new number must be in state before
				// LoadGrids, because every grid loader reads it from there.
				this.SaveStateValue("HITSServiceRequestNumber", (Int32)val);
				result += this.LoadGrids();
			}
			

			return result;
		}
		/// <summary>
		/// Get the page url that been view
		/// </summary>
		protected override string PageUrl 
		{
			get
			{
				// For example, a PagePath of "/hits" gives "/hits/PTInfoViewer.aspx"; InitView
				// opens this URL.
				return PagePath + "/PTInfoViewer.aspx";
			}
		}
		/// <summary>
		/// To initialize info viewer.
		/// </summary>
		/// <param name="objKey"></param>
		/// <returns></returns>
		public override Result InitView(object objKey)
		{
			//To init variables
			Result result				= Result.Success;
			// Stays 0 when InitInfoViewer fails, and that 0 is still saved and passed to
			// LoadServiceRequest below.
			Int32 nMyServiceRequestNum	= 0;

			objKey = UnwrapArray(objKey);
			result += this.InitInfoViewer(objKey, m_COMPONENT_ID);

			if ( result.IsSuccess )
			{
				// The key may arrive as text (for example "1017", parsed to 1017) or already as a
				// boxed Int32.
				if(objKey is string)
					nMyServiceRequestNum = Int32.Parse(objKey.ToString());
				else
					nMyServiceRequestNum = (Int32)objKey;
			}

			this.SaveStateValue("HITSServiceRequestNumber", nMyServiceRequestNum);

			//To call method and to set informations.
			result += this.LoadServiceRequest(nMyServiceRequestNum);
			// The grids load only after the request itself loaded, and the window opens only after
			// both succeed.
			if ( result.IsSuccess )
				result += LoadGrids();

			//To call OpenWindow
			if ( result.IsSuccess )
				result += this.OpenWindow(PageUrl, 800, 636);

			//To set SourceId
			if ( result.IsSuccess )
				this.SaveStateValue("CurrentPage", "PTInfoViewer.aspx");

			return result;
		}
		/// <summary>
		/// To initialize info viewer.
		/// </summary>
		/// <param name="objKey"></param>
		/// <returns></returns>
		public Result InitView(string sAction, object objKey)
		{
			// sAction is ignored; this overload only forwards the key.
			return InitView(objKey);
		}
		/// <summary>
		/// Default controls.
		/// </summary>
		/// <returns></returns>
		protected override Result InitialLoad()
		{
			Result result	= Result.Success;
			result			+= base.InitialLoad();
			return result;
		}
		/// <summary>
		/// To clean all states
		/// </summary>
		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();
			// Removes the two state values this class sets; the base call clears the rest.
			this.ClearStateValue("HITSServiceRequestNumber");
			this.ClearStateValue("CurrentPage");
		}
		/// <summary>
		/// To initialize the componenets to session
		/// </summary>
		/// <returns></returns>
		protected override Result SetDefaultValues()
		{
			Result result				= Result.Success;
			result						+= base.SetDefaultValues();

			// The list is cleared before the four components are re-created, so IDs are not added
			// twice.
			if ( result.IsSuccess )
				result	= this.CompList.Clear();

			if ( result.IsSuccess )
			{
				// A later GetByID for any of these IDs that returns null is handled as an expired
				// session.
				this.CompList.Add(NewComponent("Welririx.HITS.CustomerService.HITSServiceRequest", this.CurrentUser),					m_COMPONENT_ID);
				this.CompList.Add(NewComponent("Welririx.HITS.CustomerService.HITSServiceRequestCollection", this.CurrentUser),		m_SERVREQCOL);
				this.CompList.Add(NewComponent("Welririx.HITS.CustomerService.InspectionLogCollection", this.CurrentUser),			m_INSPECTION_LOG);
				this.CompList.Add(NewComponent("Welririx.HITS.CustomerService.ServReqRelNoteCollection", this.CurrentUser),			m_SERVREQ_RELNOTE);
			}
			return result;
		}

		private Result LoadGrids()
		{
			Result result = Result.Success;
	
			// The grids load in a fixed order, and each later grid is skipped once an earlier one
			// fails.
			result += LoadInspectionLogGrid();
			
			if ( result.IsSuccess ) 
				result += LoadReleaseNoteGrid();
			
			if ( result.IsSuccess ) 
				result += LoadChildServiceRequestGrid();

			return result;
		}

		/// <summary>
		/// To load service request.
		/// </summary>
		/// <param name="a_Servno"></param>
		/// <returns></returns>
		private Result LoadServiceRequest(Int32 a_Servno)
		{
			Result result			= Result.Success;
			IHITSServiceRequest l_Servreq		= (IHITSServiceRequest)this.CompList.GetByID(m_COMPONENT_ID);

			if(l_Servreq == null)
			{
				result += this.HandleSessionExpiration();
			}
			else
			{
				// The shared component is cleared before the new key is set, so values from the
				// previous request do not carry over.
				result += l_Servreq.Clear();

				if ( result.IsSuccess )
				{
					l_Servreq.ServiceRequestNumber = a_Servno;
					// Plain assignment: the returned result is the outcome of LoadByKey alone.
					result = l_Servreq.LoadByKey();
				}
			}

			return result;
		}

		private Result LoadChildServiceRequestGrid()
		{
			Result result								= Result.Success;	
			IHITSServiceRequestCollection l_servreqcol	= (IHITSServiceRequestCollection)this.CompList.GetByID(m_SERVREQCOL);

			if(l_servreqcol != null)
			{
				result += l_servreqcol.Clear();
				if ( result.IsSuccess )
				{
					// Loads the requests whose parent is the current one.
					l_servreqcol.ParentServiceRequest = (Int32)this.GetStateValue("HITSServiceRequestNumber");
					result = l_servreqcol.Load();
				}
			}
			else
			{
				result += this.HandleSessionExpiration();
			}

			return result;
		}

		private Result SetInspectionLogGridStateProperty()
		{
			Result result = Result.Success;
			// Returns "" when no control key ends with the grid suffix, which skips the refresh.
			string sname = GetControlName(m_INSPLOG_GRID_ID);
			
			if(sname != null && sname.Length > 0)
			{
				GridState oGD= this.GetControlValue(sname) as GridState;
				if(oGD != null)
					result = oGD.Refresh(true);
			}

			return result;
		}

		private string GetControlName(String sName)
		{
			string controlName = "";	
			// Walks the control values and returns the first key, in enumeration order, that ends
			// with sName. For example, a key "ctl0_GDPTInfoViewerApplet0" matches the suffix
			// "GDPTInfoViewerApplet0".
			System.Collections.IDictionaryEnumerator controlEnumerator = this.VContext.ControlValues.GetEnumerator();
			if(controlEnumerator != null)
			{
				while(controlEnumerator.MoveNext())
				{
					if(controlEnumerator.Key.ToString().EndsWith(sName))
					{
						controlName = controlEnumerator.Key.ToString();
						break;
					}
				}
			}
			return controlName;
		}

		/// <summary>
		/// This method handles missing component errors.
		/// </summary>
		/// <returns></returns>
		protected Result HandleSessionExpiration()
		{
			Result result	= Result.Success;
			
			result	+= this.OpenMessageBox("Your session has expired. Restart this process.");

			// The view closes only after the message was shown successfully.
			if(result.IsSuccess)
				result	+= this.CloseView();

			return result;
		}

		#region Inspection Log Actions

		public Result AddInspectionLog()
		{
			Result result						= Result.Success;
			IHITSServiceRequest l_Servreq		= (IHITSServiceRequest)this.CompList.GetByID(m_COMPONENT_ID);

			if ( l_Servreq != null )
			{
				// Tells the child applet what to do; for request 1017 this gives "ADD-1017".
				// LoadInspectionLogGrid runs as the callback when the child closes.
				string action	= "ADD-" + l_Servreq.ServiceRequestNumber.ToString();
				result	+= this.CallChildApplet(
					"Welririx.HITS.PTInspectionLogApplet", 
					new EventDelegate(this.LoadInspectionLogGrid), action);
			}
			else
			{
				result	+= this.HandleSessionExpiration();
			}

			return result;
		}

		public Result ReleaseNotePopUp()
		{
			Result result					= Result.Success;
			// Stores this view's source ID under the instance-specific key; GetSelectedNotes reads
			// it and then removes it once the popup returns.
			this.VContext.Session[SessionPopupSource] = this.VContext.SourceID;
			
			result += this.CallChildApplet(
					"Welririx.HITS.PTReleaseNoteApplet", 
					new EventDelegate(this.CloseReleaseNotePopUp),true);
			return result;
		}

		public Result DeleteReleaseNote()
		{
			Result result						= Result.Success;
			string sMsg;
			// The release note grid is found by the suffix "Grid1" rather than by a constant.
			string controlname	= GetControlName("Grid1");
			if ( controlname != null && controlname.Length > 0 )
			{
				GridState moSave = this.GetControlValue(controlname) as GridState;
				
				if ( moSave != null )
				{
					// Only the first key the grid marked as deleted is used.
					int keyValue	= int.Parse(moSave.DeletedKeys[0].ToString());
					IServReqRelNoteCollection l_servReleNoteCol	= (IServReqRelNoteCollection)this.CompList.GetByID(m_SERVREQ_RELNOTE);

					if ( l_servReleNoteCol != null )
					{
						// The request number comes from the loaded release note collection, not
						// from view state.
						int MyServiceRequestNum				= l_servReleNoteCol.ServiceRequestNumber;
						
						// A fresh link component, separate from the registered collection, is used
						// to load and delete one note.
						IServReqRelNote l_servReleNote	=ServerApplication.NewComponent("Welririx.HITS.CustomerService.ServReqRelNote", null, this.CurrentUser) as IServReqRelNote;
						
						if ( l_servReleNote != null )
						{

							l_servReleNote.ServiceRequestNumber.ServiceRequestNumber	= MyServiceRequestNum;
							l_servReleNote.ReleaseNoteKey.ReleaseNoteKey					= keyValue;
							
							result += l_servReleNote.Load();

							// The delete runs only when the link row was found.
							if ( result.IsSuccess && !result.IsNoDataFound )
							{
								result  += l_servReleNote.DeleteReleaseNote();
							}

							if(result.IsSuccess)
							{
								sMsg = PTInfoViewerApplet.m_MSG_ISSUCCESSDELETERELNOTE;
								if ( ServerApplication.Strings != null )
									result += ServerApplication.Strings.LoadLocalString(ref sMsg, new PTInfoViewerApplet(), 
										PTInfoViewerApplet.m_MSG_ISSUCCESSDELETERELNOTE);
							}
							else
							{
								sMsg = PTInfoViewerApplet.m_MSG_ISFAILEDDELETERELNOTE;
								if ( ServerApplication.Strings != null )
									result += ServerApplication.Strings.LoadLocalString(ref sMsg, new PTInfoViewerApplet(), 
										PTInfoViewerApplet.m_MSG_ISFAILEDDELETERELNOTE) ;
							}

							if ( sMsg != null && sMsg.Length > 0 )
								result	= result + 
									this.OpenMessageBox(sMsg,CmdShowMessageBox.MessageBoxButton.OK, 
									CmdShowMessageBox.MessageBoxButton.Cancel);
						}
					}
				}
			}

			// reload Release Notes grid
			result	+= this.LoadReleaseNoteGrid();

			return result;
		}

		public Result DeleteInspectionLog()
		{
			Result result						= Result.Success;
			string controlname	= GetControlName(m_INSPLOG_GRID_ID);
				
			if(controlname != null && controlname.Length > 0)
			{
				GridState moSave = this.GetControlValue(controlname) as GridState;
				
				if(moSave != null)
				{
					// As in DeleteReleaseNote, only the first deleted key is acted on.
					int keyValue	= int.Parse(moSave.DeletedKeys[0].ToString());
					IInspectionLog l_inspLog	=(IInspectionLog)Welririx.Core.ServerApplication.NewComponent("Welririx.HITS.CustomerService.InspectionLog", null, this.CurrentUser);
					
					if(l_inspLog != null)
					{
						l_inspLog.CustomerInspectionKey = keyValue;

						result += l_inspLog.LoadByKey();

						// A no-data result counts as success, so its code is checked separately; a
						// missing row is neither deleted nor followed by a grid reload.
						if(result.IsSuccess && result.Code != Result.NoDataFound.Code)
						{
							result  += l_inspLog.DeleteLog();
							if(result.IsSuccess)
							{
								// The grid reloads only after a successful delete.
								result += LoadInspectionLogGrid();
							}
						}
					}
				}
			}
			return result;
		}

		public Result EditInspectionLog(params object[] keys)
		{
			Result result	= Result.Success;
			// For a clicked row key of 42, the action is "EDIT-42"; the child applet's callback
			// reloads the inspection log grid.
			string action	= "EDIT-" + keys[0].ToString();
			result	+= this.CallChildApplet(
				"Welririx.HITS.PTInspectionLogApplet", 
				new EventDelegate(this.LoadInspectionLogGrid), action);

			return result;
		}
		#endregion


		//load ReleaseNote Grid (gets called by LoadGrids())
		private Result LoadReleaseNoteGrid()
		{
			Result result								= Result.Success;
			IServReqRelNoteCollection l_releasenotecol	= (IServReqRelNoteCollection)this.CompList.GetByID(m_SERVREQ_RELNOTE);

			if(l_releasenotecol != null)
			{
				result += l_releasenotecol.Clear();
				if ( result.IsSuccess )
				{
					// Both grid loaders take the number from view state, which the navigation
					// handlers and InitView keep current.
					l_releasenotecol.ServiceRequestNumber = (Int32)this.GetStateValue("HITSServiceRequestNumber");
					result += l_releasenotecol.Load();
					// Grid states are updated whether or not Load succeeded.
					this.UpdateGridStates();
				}
			}
			else
			{
				result += this.HandleSessionExpiration();
			}
		
			return result;
		}

		//called when the release note popup closes
		public Result CloseReleaseNotePopUp(params object[] info)
		{
			Result result			= Result.Success;
			ArrayList sels			= null;
			string sMsg;

			if( info != null && info.Length > 0)
			{
				// info[0] is expected to be the popup grid's GridState; any other value gives a
				// null list and nothing is added.
				sels = GetSelectedNotes(info);
				
				if ( sels != null && sels.Count > 0 )
				{		
					IServReqRelNoteCollection l_servReleNoteCol	= (IServReqRelNoteCollection)this.CompList.GetByID(m_SERVREQ_RELNOTE);

					if ( l_servReleNoteCol != null )
					{

						int MyServiceRequestNum				= l_servReleNoteCol.ServiceRequestNumber;

						IServReqRelNote l_servReleNote	= ServerApplication.NewComponent("Welririx.HITS.CustomerService.ServReqRelNote", null, this.CurrentUser) as Welririx.HITS.CustomerService.IServReqRelNote;

						
						if ( l_servReleNote != null )
						{

							// One link component is reused for every selected note; only the note
							// key changes on each pass.
							l_servReleNote.ServiceRequestNumber.ServiceRequestNumber	= MyServiceRequestNum;
							
							for(int i=0; i<sels.Count; i++)
							{  
								l_servReleNote.ReleaseNoteKey.ReleaseNoteKey					= (int)sels[i];
							
								// A no-data result means the note is not yet linked to this
								// request, so it is added; a note already linked is left alone.
								result += l_servReleNote.Load();

								if ( result.IsNoDataFound )
								{
									result  += l_servReleNote.AddReleaseNote();
								}
								// Stops at the first failing load or add, so notes after it are
								// not processed.
								if ( !result.IsSuccess )
									break;
							}

							if ( result.IsSuccess )
							{
								sMsg = PTInfoViewerApplet.m_MSG_ISSUCCESSADDRELNOTE;
								if ( ServerApplication.Strings != null )
									result += ServerApplication.Strings.LoadLocalString(ref sMsg, new PTInfoViewerApplet(), 
										PTInfoViewerApplet.m_MSG_ISSUCCESSADDRELNOTE);
							}
							else
							{
								sMsg = PTInfoViewerApplet.m_MSG_ISFAILEDADDRELNOTE;
								if ( ServerApplication.Strings != null )
									result += ServerApplication.Strings.LoadLocalString(ref sMsg, new PTInfoViewerApplet(), 
										PTInfoViewerApplet.m_MSG_ISFAILEDADDRELNOTE) ;
							}

							if ( sMsg != null && sMsg.Length > 0 )
								result	= result + 
									this.OpenMessageBox(sMsg, CmdShowMessageBox.MessageBoxButton.OK, 
									CmdShowMessageBox.MessageBoxButton.Cancel);
						}

						// Reloads after any attempt, so notes added before a failure still appear.
						result	+= this.LoadReleaseNoteGrid();
					}
				}
			}

			return result;
		}



		/// <summary>
		/// load Inspection Logs of the current service request
		/// </summary>
		/// <returns></returns>
		public Result LoadInspectionLogGrid(params object[] keys)
		{
			Result result									= Result.Success;
			IInspectionLogCollection l_InspectionLogCol		= (IInspectionLogCollection)this.CompList.GetByID(m_INSPECTION_LOG);

			if(l_InspectionLogCol == null)
			{
				// Returns at once, so no grid state is updated.
				return this.HandleSessionExpiration();
			}

			result += l_InspectionLogCol.Clear();

			if ( result.IsSuccess )
			{
				l_InspectionLogCol.ServiceRequestNumber = (Int32)this.GetStateValue("HITSServiceRequestNumber");
				result += l_InspectionLogCol.Load();
				this.UpdateGridStates();

				IHITSServiceRequest l_Servreq		= (IHITSServiceRequest)this.CompList.GetByID(m_COMPONENT_ID);
				
				if ( l_Servreq != null )
				{
					// Reloads the request header after log changes; this call's result is not
					// added to the returned result.
					l_Servreq.LoadByKey();
				}
			}
			
			return result;
		}

		/// <summary>
		/// to close popup form
		/// </summary>
		/// <returns></returns>
		public Result CloseHitsServiceRequest()
		{
			Result result				= Result.Success;
			string sMsg					= PTInfoViewerApplet.m_MSG_ISSAVEINFO;
			IHITSServiceRequest l_Servreq		= (IHITSServiceRequest)this.CompList.GetByID(m_COMPONENT_ID);

			if ( l_Servreq != null )
			{
				// Only unsaved changes prompt the user; otherwise the view closes straight away.
				if ( l_Servreq.IsDirty() )
				{
					if ( ServerApplication.Strings != null )
						result += ServerApplication.Strings.LoadLocalString(ref sMsg, new PTInfoViewerApplet(), 
							PTInfoViewerApplet.m_MSG_ISSAVEINFO);
					if ( sMsg != null && sMsg.Length > 0 )
						result	= result + 
							this.OpenMessageBox(sMsg, CmdShowMessageBox.MessageBoxType.YesNo,new EventDelegate(this.OnConfirmMessageBoxClosed),
							CmdShowMessageBox.MessageBoxButton.Cancel);
				}
				else
				{
					result += this.CloseView();
				}
			}

			return result;
		}

		public Result OnConfirmMessageBoxClosed(params object[] args)
		{
			Result result	= Result.Success;
			string sKey		= "";

			if ( args != null && args.Length > 0 )
			{
				// The clicked button arrives as its name. Yes saves first; any other button closes
				// without saving.
				sKey	= args[0].ToString();
	
				if ( sKey == CmdShowMessageBox.MessageBoxButton.Yes.ToString())
				{
					result	= this.SaveHitsServiceRequest();
				}
				// After Yes, the view closes only if the save succeeded, so a failed save keeps
				// the form open.
				if ( result.IsSuccess )
					result	+= this.CloseView();
			}
			return result;
		}

		public Result SaveHitsServiceRequest()
		{
			Result result		= Result.Success;
			
			if ( this.ValidatePageControls() )
			{
				IHITSServiceRequest l_Servreq		= (IHITSServiceRequest)this.CompList.GetByID(m_COMPONENT_ID);

				if ( l_Servreq != null )
				{
					// Request-level checks are shared with ProblemTrackingApplet and run only
					// after the page controls pass.
					result += ProblemTrackingApplet.ValidateHitsServiceRequest(l_Servreq);

					if ( result.IsSuccess )
					{
						// set Is Fixed flag based on FixedByEmployee being populated AND Date Fixed being populated
						if ( l_Servreq.FixedBy.EmployeeID.Trim() != "" )
						{
							if (l_Servreq.FixedDateTime != DateTime.MinValue)
								l_Servreq.IsFixed = true;								
							else
								l_Servreq.IsFixed = false;
						}
						else
						{
							l_Servreq.IsFixed = false;
						}

						// set Is Resolved flag based on Resolved Code being populated AND Date Resolved being populated
						if ( l_Servreq.Resolution.Code != "" )
						{
							if (l_Servreq.ResolvedDateTime != DateTime.MinValue)
								l_Servreq.IsResolved = true;
							else
								l_Servreq.IsResolved = false;
						}
						else
						{
							l_Servreq.IsResolved = false;
						}

						result += l_Servreq.UpdatePT();

						if ( result.IsSuccess ) 
							result += Page.AddCommand(new Welririx.UI.Web.Controls.CmdUpdateRecordSuccess());
						else
							result = new Result(1L, ResultSeverity.Fail, result.Description);	
					}
				}
			}
			else
				result = new Result(1L, ResultSeverity.Fail, "");

			return result;
		}

		/// <summary>
		/// This method returns the list of release note keys selected in the popup grid.
		/// </summary>
		private ArrayList GetSelectedNotes(params object[] info)
		{
			ArrayList selRows = null;
			if ( info != null && info.Length > 0 )
			{
				if ( info[0] is GridState )
				{
					string serviceid				= (string)this.VContext.Session[SessionPopupSource];
					// The popup source is single-use: it is removed as soon as a grid state comes
					// back.
					this.VContext.Session.Remove(SessionPopupSource);

					GridState moGrdSave		= info[0] as GridState;
					if ( moGrdSave != null && moGrdSave.SelectedRows.Count > 0 )
					{
						selRows = new ArrayList(moGrdSave.SelectedRows.Count);
						foreach( GridState.GridRow row in moGrdSave.SelectedRows)
						{
							foreach( GridState.GridCell cell in row.Cells)
							{
								// Each selected row adds at most one key: the value of the first
								// cell bound to ReleaseNote.ReleaseNoteKey. The inner break moves
								// on to the next row.
								if ( cell.Column.ID != null && cell.Column.Bind.CompareTo("ReleaseNote.ReleaseNoteKey") == 0 )
								{
									if ( selRows.Count > 1 && selRows[selRows.Count-1].Equals(int.Parse(cell.Value.ToString())) )
										break;

									selRows.Add(int.Parse(cell.Value.ToString()));
									break;
								}
							}
						}
					}
				}
			}
			return selRows;
		}
		#endregion

	}
}
