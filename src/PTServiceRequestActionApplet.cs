using System;
using System.Collections;
using Welririx.Core.AccessControl;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.HITS.CustomerService;
using Welririx.Resources;
namespace Welririx.HITS
{
	/// <summary>
    /// The Parent Applet - ServiceRequestActionApplet that launch a modal window for PTServiceRequestAction (Inspection Logging) to complete the action that we need to 
    /// perform on service request number(s).
	/// </summary>
	public class PTServiceRequestActionApplet : Welririx.UI.Web.ChildVisualApplet
	{ 
		#region Applet Display Message constants
		/// <summary>
		/// These IDs name localized messages that take one placeholder, filled with the action
		/// verb.
		/// </summary>
		const string m_MSG_ISSUCCESSACTION = "IsSuccessAction";
		const string m_MSG_NOTSUCCESSACTION = "NotSuccessAction";
		#endregion  
		#region Form control constants
		const string m_INSPECTIONLOG = "InspectionLog";
        #endregion
		/// <summary>
        /// Constructor of PTServiceRequestActionApplet.
		/// </summary>
		public PTServiceRequestActionApplet()
		{}
		/// <summary>
        /// PageUrl Property where PTServiceRequestAction is located.
		/// </summary>
		protected override string PageUrl
		{
			get { return this.PagePath + "/PTServiceRequestAction.aspx"; }
		}
		/// <summary>
        /// Clear the action and the SR array list in the state.
		/// </summary>
		/// <returns></returns>
		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();
			// The action and the selected numbers are cleared here, so a later launch of the modal
			// cannot reuse an old selection.
			this.ClearStateValue("Action");
			this.ClearStateValue("ServiceRequestNumberArray");
		}
		/// <summary>
        /// General Purpose initail the modal window - launch a modal.
		/// </summary>
		/// <param name="objKey"></param>
		/// <returns></returns>
		public Result InitView(object objKey, string sAction)
		{
			Result result = Result.Success;
			this.SaveStateValue("Action", sAction);
			// objKey is read back as an ArrayList of int service request numbers, so callers must
			// pass exactly that.
			this.SaveStateValue("ServiceRequestNumberArray", objKey);
			result += this.OpenModalWindow(this.PageUrl, 550, 401, "HITS SR Inspection");
			return result;
		}
		protected override Result SetDefaultValues()
		{
			Result result = Result.Success;
			result += base.SetDefaultValues();
			if (result.IsSuccess)
			{
				// The component list is emptied first so that only one InspectionLog component is
				// held under m_INSPECTIONLOG.
				result += this.CompList.Clear();
				if (result.IsSuccess)
				{
					CompList.Add(NewComponent("Welririx.HITS.CustomerService.InspectionLog",
						Context.CurrentUser), m_INSPECTIONLOG);
				}
			}
			return result;
		}

		/// <summary>
        /// This function mean to replace the init load filter that normally located in ascx file for setting in case the ServiceRequestAction.aspx
		/// is traditional page (a web form page in visual studio.net world).
		/// </summary>
		/// <returns></returns>
		protected override Result InitialLoad()
		{
			/// Create an instance of the Result - SUCCESS
			Result result = Result.Success;

			/// If setting default value or load is succeed.
			result += base.InitialLoad();
			if (result.IsSuccess)
			{   	    
				// The action saved by InitView decides the defaults; an unknown action leaves the
				// form blank.
				string sAction = (string)this.GetStateValue("Action");
				if (sAction == "Inspect")
				{
					result += this.SetControlValue("EBInspectedDateTime", Welririx.Core.ServerApplication.GetDateNow());
				}
				else if (sAction == "ReceiveAssign" || sAction == "Assign")
				{
                    IInspectionLog inspLog = (IInspectionLog)CompList.GetByID(m_INSPECTIONLOG);
                    // For assign actions the type is fixed to "RECD" and loaded, so the form shows
                    // the receipt type by default.
                    inspLog.InspectionType.Code = "RECD";
                    result += inspLog.InspectionType.Load();
					
					if (result.IsSuccess)
					{
						// The date is only set when the type loaded without error.
						result += this.SetControlValue("EBInspectedDateTime", Welririx.Core.ServerApplication.GetDateNow());
					}
				}
			}
			return result;
		}

		/// <summary>
		/// This function will be called from PTServiceRequestAction.aspx when the OK button clicked.
		/// It will log inspection for all SR numbers retrieved in the array from the state.
		/// </summary>
		/// <returns></returns>
		public Result UpdateInspectionLog()
		{
			/// Created SUCCESS instance
			Result result = Result.Success;
			// Getting the selected Key values from the state.
			ArrayList saServiceRequestNumber = (ArrayList) this.GetStateValue("ServiceRequestNumberArray");
			
			string sValue = null;
			string sAction = (string)this.GetStateValue("Action");

			// check page communication.
			if (this.ValidatePageControls())
			{
				/// After page controls validation, it will try dealing with inspection log.
				IInspectionLog inspLog = (IInspectionLog)CompList.GetByID(m_INSPECTIONLOG);
				// For "ReceiveAssign", each request first gets a "RECD" entry by the current
				// employee, and then a second entry taken from the form.
				if (inspLog != null)
				{
                    result += inspLog.GetProvider().BeginTransaction();
                    // Pass a group of Service Request number. (went through one by one)
                    for (int i = 0; i < saServiceRequestNumber.Count && result.IsSuccess; i++)
                    {   
                        // Receive and assign
                        if (sAction == "ReceiveAssign")
                        {
                            // These fields are set again for each request because the form entry
                            // below clears the log.
                            inspLog.InspectedBy.EmployeeID = this.CurrentUser.Employee.EmployeeID;
                            inspLog.InspectedDateTime = Welririx.Core.ServerApplication.GetDateNow();
                            inspLog.InspectionType.Code = "RECD";
                            inspLog.ShowInspectionNote = "N";
                            inspLog.ServiceRequestNumber.ServiceRequestNumber = (int)saServiceRequestNumber[i];
                            result+=inspLog.AddLog();
                        }
                        
                        // Once any add fails, the loop stops and every entry of this action is
                        // rolled back.
                        if (result.IsSuccess)
                        {
                            // Clear removes the receipt values, so the form entry starts from an
                            // empty log.
                            inspLog.Clear();
                            if ( (bool)(this.GetControlValueContaining("CBShowInspectionNote")) )
                            {
                                inspLog.ShowInspectionNote = "Y";
                            }
                            else
                            {
                                inspLog.ShowInspectionNote = "N";
                            }
                            // The inspector and type come from the form, while the time is always
                            // the server time, not the value shown in EBInspectedDateTime.
                            inspLog.InspectedBy.EmployeeID = (string)(this.GetControlValueContaining("EBInspectedBy"));
                            inspLog.InspectedDateTime = Welririx.Core.ServerApplication.GetDateNow();
                            inspLog.InspectionType.Code = (string)(this.GetControlValueContaining("EBInspectionType"));
                            inspLog.ServiceRequestNumber.ServiceRequestNumber = (int)saServiceRequestNumber[i];
                            result+=inspLog.AddLog();
                        }
                    }
                    if (result.IsSuccess)
                        inspLog.GetProvider().Commit();
                    else
                        inspLog.GetProvider().Rollback();
				}
			}
			else
				result = new Result(1L, ResultSeverity.Fail, "");

			if (result.IsSuccess)
			{
				sValue = m_MSG_ISSUCCESSACTION;
				if (Welririx.Core.ServerApplication.Strings != null)
					result += Welririx.Core.ServerApplication.Strings.LoadLocalString(ref sValue, new PTServiceRequestActionApplet(), m_MSG_ISSUCCESSACTION);
				// Without a loaded string, no message box opens, yet the modal still closes.
				if (sValue != null && sValue.Length > 0)
				{
					if (sAction == "Assign")
					{
						sValue = string.Format(sValue, "assigned");
					}
					else if (sAction == "ReceiveAssign")
					{
						sValue = string.Format(sValue, "received and assigned");
					}
					// This is a separate if and not an else-if, but at most one branch can match
					// since the action is a single value.
					if (sAction == "Inspect")
					{
						sValue = string.Format(sValue, "inspected");
					}
					result += this.OpenMessageBox(sValue,Welririx.UI.Web.Controls.CmdShowMessageBox.MessageBoxButton.OK, Welririx.UI.Web.Controls.CmdShowMessageBox.MessageBoxButton.Cancel );
				}
				// The modal closes only on success, so after a failure the user can retry.
				result += this.CloseModalView();
			}
			else
			{
				// Entries added before a failure were rolled back above.
				sValue = m_MSG_NOTSUCCESSACTION;
				if (Welririx.Core.ServerApplication.Strings != null)
					result += Welririx.Core.ServerApplication.Strings.LoadLocalString(ref sValue, new PTServiceRequestActionApplet(), m_MSG_NOTSUCCESSACTION);
				if (sValue != null && sValue.Length > 0)
				{
					if (sAction == "Assign")
					{
						sValue = string.Format(sValue, "assign");
					}
					else if (sAction == "ReceiveAssign")
					{
						sValue = string.Format(sValue, "receive and assign");
					}
					if (sAction == "Inspect")
					{
						sValue = string.Format(sValue, "inspect");
					}
					result += this.OpenMessageBox(sValue,Welririx.UI.Web.Controls.CmdShowMessageBox.MessageBoxButton.OK, Welririx.UI.Web.Controls.CmdShowMessageBox.MessageBoxButton.Cancel);
				
				}
			}
			return result;
		}

		/// <summary>
		/// Required by ChildVisualApplet (base class)
		/// </summary>
		/// <param name="BusObjColl"></param>
		/// <returns></returns>
		public override Result GetMainBusObjPageCollection(out Welririx.UI.Web.BusObjPageCollection BusObjColl)
		{
			BusObjColl = new Welririx.UI.Web.BusObjPageCollection();
			// The item uses the same ID as the component in SetDefaultValues, which binds the page
			// controls to that InspectionLog.
			BusObjColl.Add(new Welririx.UI.Web.BusObjPageItem("PTServiceRequestAction.aspx", "Welririx.HITS.CustomerService.InspectionLog", m_INSPECTIONLOG));
		    return Result.Success;
		}
	}
}
