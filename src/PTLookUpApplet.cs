/*
 * Backs the service request lookup page: it searches requests with filters read from the page,
 * then lets the user act on the rows selected in the result grid. InitialLoad stores in state the
 * client ID prefix of the lookup group box, and PerformSearch reads its filter controls through
 * keys built on it. PerformSearch adds nested where groups to the base search and then trims the
 * grid rows through LoadReceivedEntries. OnReceiveTo records a received inspection for each
 * selected request in one transaction, while the other menu handlers pass the selected numbers to
 * PTServiceRequestActionApplet with an action name.
 */
namespace Welririx.HITS
{
	using System;
	using System.Collections;
	using System.Data;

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
	using Welririx.Search;
	using Welririx.UI.Web;
	using Welririx.UI.Web.Configuration.Common;
	using Welririx.UI.Web.Events;
	using Welririx.UI.Web.Interfaces;
	using Welririx.UI.Web.Controls;
	using Welririx.VectorDrawing.Common;

	/// <summary>
	/// Summary description for PTLookUpApplet.
	/// </summary>
	public class PTLookUpApplet : SearchApplet
	{
		/// <summary>
		/// The message handlers create throwaway instances through this constructor to pass to
		/// LoadLocalString.
		/// </summary>
		public		PTLookUpApplet()
		{
		}
		
		/// <summary>
		/// Message IDs looked up with LoadLocalString; when no string table exists, the ID itself
		/// becomes the message text.
		/// </summary>
		private	const string m_MSG_ISSUCCESSRECEIVED	= @"IsSuccessReceived";
		private	const string m_MSG_NOTSUCCESSRECEIVED	= @"NotSuccessReceived";
		private	const string m_MSG_MUSTSELECTENTRY		= @"MustSelectEntry";

		private	const string m_Decorator				= @"DecoratorID";

		
		/// <summary>
		/// Returns "" when nothing is saved, so control keys fall back to bare names such as
		/// "SearchCombo_ddbFixed".
		/// </summary>
		protected	string	DecoratorID
		{
			get
			{
				if( this.GetStateValue(PTLookUpApplet.m_Decorator) != null )
					return (string)GetStateValue(PTLookUpApplet.m_Decorator);
				else
					return "";
			}
			set
			{
				SaveStateValue( PTLookUpApplet.m_Decorator, value );
			}
		}

		public override Result InitView()
		{
			return base.InitView( false, PagePath + @"/PTLookUp.ascx" );
		}
		/// <summary>
		/// Example: a group box client ID of "ctl0_Lookup_gbLookup" gives j = 12 and the prefix
		/// "ctl0_Lookup_"; when the name is missing or starts the ID, the saved prefix is left as
		/// it was.
		/// </summary>
		protected override Result InitialLoad()
		{
			Result	result = Result.Success;
			result = base.InitialLoad();

			if( result.IsSuccess )
			{
				GroupBox gb = (GroupBox)this.FindControl(@"gbLookup");
				if( gb != null )
				{
					int j = gb.ClientID.IndexOf(@"gbLookup");
					if( j > 0)
					{
						DecoratorID = gb.ClientID.Substring(0,j);
					}
				}
			}
			return result;
		}
		
		/// <summary>
		/// Builds at most two nested groups in dbOpsJobs, one for the fixed and resolved filters
		/// and one for the text search, and calls the plain base search when both are empty. When
		/// GetControlValueContaining finds no Grid1 state, nothing runs and Success is returned.
		/// </summary>
		public override Result PerformSearch()
		{
			Result				result = Result.Success;
			DBOperativeCollection	dbOpsJobs = new DBOperativeCollection();
			DBOperativeCollection	dbOpsInsp = new DBOperativeCollection();
			DBOperativeCollection	dbOpsRSN	= new DBOperativeCollection();
			GridState			GrdSR	=	(GridState)GetControlValueContaining(@"Grid1");
			
			if( GrdSR != null )
			{
				// "B" means both, so no condition; any other value is passed unchanged to a Like
				// test on IsFixed.
				if( this.GetControlValue(DecoratorID + @"SearchCombo_ddbFixed").ToString().Trim() != "B")
					dbOpsRSN.Add( new IDOperativeByCommonID( @"HITS.CustomerService", @"HITSServiceRequest.IsFixed", ComparisonOperator.Like, 
						this.GetControlValue(DecoratorID + @"SearchCombo_ddbFixed") ) );
				if( this.GetControlValue(DecoratorID + @"SearchCombo_ddbResolved").ToString().Trim() != "B")
				{
					// Any value other than "B" or "Y", for example "N", matches IsResolved null or
					// equal to "N", OR-ed in a nested group so unset values count as unresolved.
					if( this.GetControlValue(DecoratorID + @"SearchCombo_ddbResolved").ToString().Trim() != "Y")
					{
						DBOperativeCollection	dbOpsNull = new DBOperativeCollection();
						dbOpsNull.Add( new IDOperativeByCommonID( @"HITS.CustomerService", @"HITSServiceRequest.IsResolved", ComparisonOperator.IsNull, true ) );
						dbOpsNull.Add( new IDOperativeByCommonID( @"HITS.CustomerService", @"HITSServiceRequest.IsResolved", ComparisonOperator.Equals, "N" ) );
						dbOpsRSN.Add(new IDOpNestCollection( dbOpsNull, Concatinator.Or, Concatinator.NestStart ) );
					}
					else
						dbOpsRSN.Add( new IDOperativeByCommonID( @"HITS.CustomerService", @"HITSServiceRequest.IsResolved", ComparisonOperator.Equals, "Y" ) );
				}
				// The fixed and resolved conditions are AND-ed together inside one nested group.
				if( dbOpsRSN.Count > 0)
					dbOpsJobs.Add( new IDOpNestCollection( dbOpsRSN, Concatinator.And, Concatinator.NestStart ) );

				// The text search runs only when the trimmed comment text is non-empty; the
				// checkboxes then pick the columns.
				if( this.GetControlValue(DecoratorID + @"SearchEdit_ebComments").ToString().Trim() != "")
				{	
					string	CommentSearchText = this.GetControlValue(DecoratorID + @"SearchEdit_ebComments").ToString().Trim();
					bool resNotes		= (bool)this.GetControlValue(DecoratorID + @"SearchCheck_cbRes");
					bool errCode		= (bool)this.GetControlValue(DecoratorID + @"SearchCheck_cbError");
					bool inspComments	= (bool)this.GetControlValue(DecoratorID + @"SearchCheck_cbInsp");
					bool callerNotes	= (bool)this.GetControlValue(DecoratorID + @"SearchCheck_cbCaller");
					bool	contains	= (bool)this.GetControlValue(DecoratorID + @"SearchCheck_cbContains");

					// Example: "leak" becomes "%leak%"; without contains, the Like pattern is the
					// bare text, so a plain word matches only a whole column value.
					if(contains)
						CommentSearchText = @"%" + CommentSearchText +@"%";
					if(errCode)		
						dbOpsInsp.Add( new IDOperativeByCommonID( @"HITS.CustomerService", @"HITSServiceRequest.ErrorCode", ComparisonOperator.Like, CommentSearchText ) );
					if(callerNotes)
						dbOpsInsp.Add( new IDOperativeByCommonID( @"HITS.CustomerService", @"HITSServiceRequest.Comments", ComparisonOperator.Like, CommentSearchText ) );
					if(resNotes)
						dbOpsInsp.Add( new IDOperativeByCommonID( @"HITS.CustomerService", @"HITSServiceRequest.ResolutionNotes", ComparisonOperator.Like, CommentSearchText ) );
					if(inspComments)
						dbOpsInsp.Add( new IDOperativeByCommonID( @"HITS.CustomerService", @"HITSServiceRequest.InspectionLogs.Comments", ComparisonOperator.Like, CommentSearchText ) );

					// A request matches when any checked column matches; with no box checked the
					// typed text adds no condition.
					if(dbOpsInsp.Count > 0)
						dbOpsJobs.Add( new IDOpNestCollection( dbOpsInsp, Concatinator.Or, Concatinator.NestStart ) );
				}

				if(dbOpsJobs.Count>0)
					result = base.PerformSearchAddingWhereOps( dbOpsJobs );
				else
					result = base.PerformSearch();

				// The received filter runs only on a successful search, and its result replaces
				// the search result; values other than the four cases skip LoadReceivedEntries,
				// leaving the grid and its FIXEDBY column as the search returned them.
				if( result.IsSuccess )
				{
					switch (this.GetControlValue(DecoratorID + @"SearchCombo_ddbReceived").ToString())
					{
						case @"All":
							result = LoadReceivedEntries(GrdSR,"All");
							break;
						case @"QA":
							result = LoadReceivedEntries(GrdSR,"QA");
							break;
						case @"SE":
							result = LoadReceivedEntries(GrdSR,"SE");
							break;
						case @"Not":
							result = LoadReceivedEntries(GrdSR,"Not");
							break;
					}
				}
			}
			return result;
		}
		/// <summary>
		/// Removes the saved decorator prefix along with the base state.
		/// </summary>
		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();
			ClearStateValue(PTLookUpApplet.m_Decorator);
		}
		
		/// <summary>
		/// Without a selection, the MustSelectEntry message is shown; if the InspectionLog
		/// component cannot be created, nothing is written and Success is returned.
		/// </summary>
		public Result OnReceiveTo()
		{
			Result			result = Result.Success;
			string			MsgID;
			
			ArrayList		ar = GetSelectedRequestNumbers();

			if( ar != null && ar.Count > 0 )
			{
				IInspectionLog InspLog = Core.ServerApplication.NewComponent( @"Welririx.HITS.CustomerService.InspectionLog", null, this.CurrentUser )
					as IInspectionLog;
				if(InspLog != null)
				{
					// One InspectionLog instance is reused for each request. AddLog is called per
					// request in one transaction, so one failure rolls back the others and gives
					// the failure message.
					result += InspLog.GetProvider().BeginTransaction();
					for(int i=0; i < ar.Count && result.IsSuccess; i++)
					{
						// Every field is set again on each pass because the same instance is
						// reused; the date is read per request.
						InspLog.InspectedBy				= this.CurrentUser.Employee;
						InspLog.InspectedDateTime		= Welririx.Core.ServerApplication.GetDateNow();
						InspLog.InspectionType.Code		= @"RECD";
						InspLog.ShowInspectionNote		= @"N";
						InspLog.ServiceRequestNumber.ServiceRequestNumber	= (int)ar[i];
						result += InspLog.AddLog();
					}
					if(result.IsSuccess)
						InspLog.GetProvider().Commit();
					else
						InspLog.GetProvider().Rollback();
					// The message box result is added to the transaction result, so a failed
					// receive still returns failure after the message is shown.
					if(result.IsSuccess)
					{
						MsgID = PTLookUpApplet.m_MSG_ISSUCCESSRECEIVED;
						if( Core.ServerApplication.Strings != null )
							result += Core.ServerApplication.Strings.LoadLocalString( ref MsgID, new PTLookUpApplet(), PTLookUpApplet.m_MSG_ISSUCCESSRECEIVED );
					}
					else
					{
						MsgID = PTLookUpApplet.m_MSG_NOTSUCCESSRECEIVED;
						if( Core.ServerApplication.Strings != null )
							result += Core.ServerApplication.Strings.LoadLocalString( ref MsgID, new PTLookUpApplet(), PTLookUpApplet.m_MSG_NOTSUCCESSRECEIVED );
					}

					if( MsgID != null && MsgID.Length > 0 )
						result = result + OpenMessageBox( MsgID,
							Welririx.UI.Web.Controls.CmdShowMessageBox.MessageBoxButton.MB_MODALVIEW, Welririx.UI.Web.Controls.CmdShowMessageBox.MessageBoxButton.MB_OK );
				}
			}
			else
			{
				MsgID = PTLookUpApplet.m_MSG_MUSTSELECTENTRY;
				if( Core.ServerApplication.Strings != null )
					result += Core.ServerApplication.Strings.LoadLocalString( ref MsgID, new PTLookUpApplet(), PTLookUpApplet.m_MSG_MUSTSELECTENTRY );

				if( MsgID != null && MsgID.Length > 0 )
					result = result + OpenMessageBox( MsgID,
						Welririx.UI.Web.Controls.CmdShowMessageBox.MessageBoxButton.MB_MODALVIEW, Welririx.UI.Web.Controls.CmdShowMessageBox.MessageBoxButton.MB_OK );
			}
			return result;
		}
		/// <summary>
		/// Hands the selected numbers and the action name "Assign" to PTServiceRequestActionApplet;
		/// OnReceiveAssignTo and OnInspectTo differ only in that name.
		/// </summary>
		public Result OnAssignTo()
		{
			Result			result = Result.Success;
			string			MsgID; 

			ArrayList		ar = GetSelectedRequestNumbers();

			if( ar != null && ar.Count > 0 )
			{
				result = result + CallChildApplet( @"Welririx.HITS.PTServiceRequestActionApplet", null, new object[] { ar, @"Assign" } );
			}
			else
			{
				MsgID = PTLookUpApplet.m_MSG_MUSTSELECTENTRY;
				if( Core.ServerApplication.Strings != null )
					result += Core.ServerApplication.Strings.LoadLocalString( ref MsgID, new PTLookUpApplet(), PTLookUpApplet.m_MSG_MUSTSELECTENTRY );

				if( MsgID != null && MsgID.Length > 0 )
					result = result + OpenMessageBox( MsgID,
						Welririx.UI.Web.Controls.CmdShowMessageBox.MessageBoxButton.MB_MODALVIEW, Welririx.UI.Web.Controls.CmdShowMessageBox.MessageBoxButton.MB_OK );
			}
			return result;
		}
		public Result OnReceiveAssignTo()
		{
			Result			result = Result.Success;
			string			MsgID; 
			
			ArrayList		ar = GetSelectedRequestNumbers();

			if( ar != null && ar.Count > 0 )
			{
				result = result + CallChildApplet( @"Welririx.HITS.PTServiceRequestActionApplet", null, new object[] { ar, @"ReceiveAssign" } );
			}
			else
			{
				MsgID = PTLookUpApplet.m_MSG_MUSTSELECTENTRY;
				if( Core.ServerApplication.Strings != null )
					result += Core.ServerApplication.Strings.LoadLocalString( ref MsgID, new PTLookUpApplet(), PTLookUpApplet.m_MSG_MUSTSELECTENTRY );

				if( MsgID != null && MsgID.Length > 0 )
					result = result + OpenMessageBox( MsgID,
						Welririx.UI.Web.Controls.CmdShowMessageBox.MessageBoxButton.MB_MODALVIEW, Welririx.UI.Web.Controls.CmdShowMessageBox.MessageBoxButton.MB_OK );
			}
			return result;
		}
		public Result OnInspectTo()
		{
			Result			result = Result.Success;
			string			MsgID; 
			
			ArrayList		ar = GetSelectedRequestNumbers();

			if( ar != null && ar.Count > 0 )
			{
				result = result + CallChildApplet( @"Welririx.HITS.PTServiceRequestActionApplet", null, new object[] { ar, @"Inspect" } );
			}
			else
			{
				MsgID = PTLookUpApplet.m_MSG_MUSTSELECTENTRY;
				if( Core.ServerApplication.Strings != null )
					result += Core.ServerApplication.Strings.LoadLocalString( ref MsgID, new PTLookUpApplet(), PTLookUpApplet.m_MSG_MUSTSELECTENTRY );

				if( MsgID != null && MsgID.Length > 0 )
					result = result + OpenMessageBox( MsgID,
						Welririx.UI.Web.Controls.CmdShowMessageBox.MessageBoxButton.MB_MODALVIEW, Welririx.UI.Web.Controls.CmdShowMessageBox.MessageBoxButton.MB_OK );
			}
			return result;
		}

		/// <summary>
		/// Takes the first control value whose key ends in "Grid1" and, for each selected row,
		/// parses the cell bound to HITSServiceRequest.ServiceRequestNumber as an int. Returns null
		/// when the grid state is missing or nothing is selected, which callers treat like an empty
		/// list.
		/// </summary>
		private ArrayList GetSelectedRequestNumbers()
		{
			ArrayList	ar = null;
			string		mainKey = @"";
			 
			foreach (DictionaryEntry eachEntry in this.VContext.ControlValues)
			{
				if (eachEntry.Key.ToString().EndsWith(@"Grid1"))
				{
					mainKey = eachEntry.Key.ToString();			
					break;
				}
			}			
			
			if (mainKey != null)
			{
				GridState grdState = this.GetControlValue(mainKey) as GridState;
				if (grdState != null && grdState.SelectedRows.Count >0)
				{
					ar = new ArrayList(grdState.SelectedRows.Count);
					foreach (GridState.GridRow gRow in grdState.SelectedRows)
					{
						foreach (GridState.GridCell gc in gRow.Cells)
						{
							// The break keeps one number per row even if several cells share that
							// binding; a row without the bound cell adds nothing.
							if (gc.Column.ID != null && ( gc.Column.Bind.CompareTo( @"HITSServiceRequest.ServiceRequestNumber" ) ) == 0 )
							{
								ar.Add( int.Parse( gc.Value.ToString() ) );
								break;
							}
						}
					}
				}
			}
			return ar; 
		}

		/// <summary>
		/// Loads every inspection log with MaxCollectionRecords set to 0 and calls Update on each
		/// inside the named transaction UpdateAllInspLog; the loop stops at the first failure and
		/// the whole transaction is rolled back. A failed Load returns before any transaction
		/// begins.
		/// </summary>
		public Result FixInspLogSearchCol()
		{			
			Result													result = Result.Success;
			IInspectionLogCollection								inspLogColl = (IInspectionLogCollection)this.NewComponent( @"Welririx.HITS.CustomerService.InspectionLogCollection" );
			
			inspLogColl.MaxCollectionRecords = 0;
			result = inspLogColl.Load();
			if( result.IsSuccess == false )
				return result;
			result = inspLogColl.BeginTransaction( @"UpdateAllInspLog" );
			foreach( IInspectionLog item in inspLogColl )
			{
				result = item.Update();
				
				if( result.IsSuccess == false )
					break;		
			}
			
			if( result.IsSuccess )
				inspLogColl.CommitTransaction( @"UpdateAllInspLog" );
			else
				inspLogColl.RollBackTransaction( @"UpdateAllInspLog" );

			return result;
		}

		/// <summary>
		/// Walks rows from last to first so RemoveAt(i) only shifts rows already visited: with rows
		/// 0 to 4, removing row 3 leaves rows 0 to 2 at their indexes. A row whose last received
		/// inspection loads gets the inspector's name in FIXEDBY and is then filtered by department
		/// code.
		/// </summary>
		private Result LoadReceivedEntries( GridState gridState, string searchValue)
		{
			Result				result = Result.Success;
			DataRowCollection	rowCol =  gridState.Data.Table.Rows;
		
			for(int i = rowCol.Count -1; i >= 0; i--)
			{
				// LSTRECINSP holds the key of the last received inspection; 0 means none.
				if( Converter.CastToInt(rowCol[i]["LSTRECINSP"]) > 0)
				{
					IInspectionLog	insp = this.NewComponent(@"Welririx.HITS.CustomerService.InspectionLog", this.CurrentUser) as IInspectionLog;
				
					if(insp != null)
					{
						insp.CustomerInspectionKey= Converter.CastToInt(rowCol[i]["LSTRECINSP"]);
						result = insp.LoadByKey();
					
						// A row whose inspection fails to load is kept unchanged whatever the
						// filter.
						if( result.IsSuccess )
						{
							rowCol[i]["FIXEDBY"] = insp.InspectedBy.Name;

							string Dep = insp.InspectedBy.Department.Code;
							// QA or SE keeps only rows from that department, Not drops rows from
							// either, and All keeps every row.
							if (searchValue == "QA" || searchValue == "SE")
							{
								if(Dep	!= searchValue)
									rowCol.RemoveAt(i);
							}
							else if (searchValue == "Not")
							{
								if(Dep == "QA" || Dep =="SE")
									rowCol.RemoveAt(i);
							}
						}
					}
				}
				else
				{
					// Rows with no received inspection stay only under All, where FIXEDBY is
					// blanked.
					if(searchValue != "All")
						rowCol.RemoveAt(i);
					else
						rowCol[i]["FIXEDBY"] = "";
				}
			}
		
			return result;
		}

	}
}
