/*
 * Runs a modal page that adds or edits one inspection log tied to a service request.
 * SetDefaultValues puts a single InspectionLog component into CompList, and InitView and
 * UpdateInspectionLog fetch it back by the InspectionLog ID. InitView fills or loads it from the
 * incoming key and saves the mode, inspector and request number in state. UpdateInspectionLog
 * later reads the mode to choose AddLog or UpdateLog, and CleanUpStateSettings removes those keys.
 */
namespace Welririx.HITS
{
	using System;

	using Welririx.Core;
	using Welririx.Core.AccessControl;
	using Welririx.Core.Business;
	using Welririx.Core.Data;
	using Welririx.Core.DualModel;
	using Welririx.ExceptionManagement;
	using Welririx.HITS.Common;
	using Welririx.HITS.CustomerService;
	using Welririx.LIB;
	using Welririx.LIB.Common;
	using Welririx.LIB.Resources.Common;
	using Welririx.LIB.Resources;
	using Welririx.Resources;
	using Welririx.UI.Web;
	using Welririx.UI.Web.Configuration.Common;
	using Welririx.UI.Web.Events;
	using Welririx.UI.Web.Interfaces;
	using Welririx.UI.Web.Controls;
	using Welririx.VectorDrawing.Common;

	/// <summary>
	/// Implementation of the Rich Web Client applet
	/// </summary>
	public class PTInspectionLogApplet : ChildVisualApplet
	{
		private	const string m_SERVREQ				= "HITSServiceRequest";
		private	const string m_INSPECTIONLOG		= "InspectionLog";
		private	const string m_DISP_GRID_ID			= "GDPTInfoViewerApplet0";

		// Message IDs
		private	const string m_MSG_SESSIONEXPIRED	= "SessionExpired";

		protected override string PageUrl
		{
			get{return PagePath + @"/PTInspectionLog.aspx";}
		}
		
		/// <summary>
		/// CompList is emptied first, so it holds one InspectionLog; the add is skipped when base
		/// defaults or Clear fail.
		/// </summary>
		protected override Result SetDefaultValues()
		{
			Result result = Result.Success;
			result += base.SetDefaultValues();

			if( result.IsSuccess )
			{
				result += CompList.Clear();
				if( result.IsSuccess )
				CompList.Add( this.NewComponent( @"Welririx.HITS.CustomerService.InspectionLog", this.Context.CurrentUser ), PTInspectionLogApplet.m_INSPECTIONLOG );
			}
			return result;
		}
		
		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();
			ClearStateValue( @"Type" );
			ClearStateValue( @"InspectorID" );
			ClearStateValue( @"HITSServiceRequestNumber" );
		}
		
		public override Result GetMainBusObjPageCollection( out BusObjPageCollection BusObjColl )
		{
			BusObjColl = new BusObjPageCollection();
			BusObjColl.Add( new BusObjPageItem(@"PTInspectionLog.aspx", @"Welririx.HITS.CustomerService.InspectionLog", PTInspectionLogApplet.m_INSPECTIONLOG ) );
			return Result.Success;
		}
		
		/// <summary>
		/// The key has the form TYPE-number: "ADD-1234" seeds a new log for request 1234, while any
		/// other type, such as "EDIT-57", loads log 57 and reads its request number.
		/// </summary>
		public override Result InitView( object objKey)
		{
			Result result = Result.Success;
			
			IInspectionLog	inspectionLog = (IInspectionLog)CompList.GetByID( PTInspectionLogApplet.m_INSPECTIONLOG );
			string			empID = this.CurrentUser.Employee.EmployeeID;
			string			key = objKey.ToString();
			string[]		splitedKey;
			string			splitedKeyType;
			int				srNum		;
			int				logKey		;
			
			// Only the first two parts are read; a key with no dash makes splitedKey[1] throw, and
			// a non-numeric second part makes int.Parse throw.
			splitedKey = key.Split( '-' );

			splitedKeyType = splitedKey[0];

			srNum = 0;
			logKey = 0;
			// Saved before branching so a later UpdateInspectionLog can tell an add from an
			// update.
			SaveStateValue( @"Type", splitedKeyType );

			if( splitedKeyType.CompareTo(@"ADD") == 0 )
			{
				srNum = int.Parse( splitedKey[1] );
				inspectionLog.InspectedBy.EmployeeID = empID;
				inspectionLog.ServiceRequestNumber.ServiceRequestNumber = srNum;
			}
			else
			{
				// If LoadByKey fails, srNum stays 0 and that 0 is still saved to state below.
				logKey = int.Parse( splitedKey[1] );
				inspectionLog.CustomerInspectionKey = logKey;
				result += inspectionLog.LoadByKey();
				if( result.IsSuccess )
					srNum = inspectionLog.ServiceRequestNumber.ServiceRequestNumber;
			}

			SaveStateValue( @"InspectorID", empID );
			SaveStateValue( @"HITSServiceRequestNumber", srNum );
			// The modal window is 550 by 401, and it opens only when the load above succeeded.
			if( result.IsSuccess )
				result += base.OpenModalWindow( PageUrl, 550, 401, "HITS SR Inspection" );
			return result;
		}
		
		protected override Result InitialLoad()
		{
			Result result = Result.Success;
			result += base.InitialLoad();
			return result;
		}
		
		public Result UpdateInspectionLog()
		{
			Result result = Result.Success;

			if( ValidatePageControls() )
			{
				IInspectionLog inspectionLog = (IInspectionLog)CompList.GetByID( PTInspectionLogApplet.m_INSPECTIONLOG );
				// A missing component is handled as an expired session.
				if( inspectionLog == null )
					return HandleSessionExpiration();

				string type = (string)GetStateValue(@"Type");

				// Any type other than ADD is written with UpdateLog.
				if( type.CompareTo(@"ADD") == 0 )
				{
					result += inspectionLog.AddLog();
				}
				else
				{
					result += inspectionLog.UpdateLog();
				}

				// Closes only after a successful save, so a failed save leaves the window open.
				if( result.IsSuccess )
					result += CloseModalView();
			}

			return result;
		}
		
		public Result CloseLogWindow()
		{
			return CloseModalView();
		}

		/// <summary>
		/// msg starts as the message ID and LoadLocalString replaces it through the ref argument,
		/// so without a string table the raw ID is shown; the box appears only for non-empty text,
		/// and the view closes only when every step so far succeeded.
		/// </summary>
		protected Result HandleSessionExpiration()
		{
			Result result = Result.Success;
			string msg = PTInspectionLogApplet.m_MSG_SESSIONEXPIRED;
			if( Welririx.Core.ServerApplication.Strings != null )
				result += Welririx.Core.ServerApplication.Strings.LoadLocalString( ref msg, new PTInspectionLogApplet(), PTInspectionLogApplet.m_MSG_SESSIONEXPIRED );

			if( result.IsSuccess && msg != null && msg.Length > 0 )
				result = result + OpenMessageBox( msg,
					Welririx.UI.Web.Controls.CmdShowMessageBox.MessageBoxButton.MB_MODALVIEW, Welririx.UI.Web.Controls.CmdShowMessageBox.MessageBoxButton.MB_OK );

			if( result.IsSuccess )
				result = result + CloseView();

			return result;
		}
	}
}
