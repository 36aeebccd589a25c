/*
 * Applet that drives creation of a HITS service request across two pages. SetDefaultValues builds
 * a fresh request component in CompList and resets a Stack of page names held in state, and then
 * InitView shows ProblemTracking.aspx. SaveHitsServiceRequest calls CreatePT, pushes
 * PostSubmitHitsSR.aspx and switches to that page. On the following InitialLoad, the top of the
 * stack selects the branch that fills that page with the request number and a summary.
 * RestartProcess repeats the setup.
 */
namespace Welririx.HITS
{
	using System;
	using System.Collections;
	using System.Web;
	using System.Data.OleDb;

	using Welririx.UI.Web;
	using Welririx.UI.Web.Controls;
	using Welririx.UI.Web.Events;
	using Welririx.Core;
	using Welririx.Core.Business.DataStore;
	using Welririx.Core.Business;
	using Welririx.Core.Business.Query;
	using Welririx.Core.AccessControl;
	using Welririx.Core.AuditHelper;
	using Welririx.Core.AddressAndLocation;
	using Welririx.Core.DocumentAccess;
	using Welririx.Core.Export;
	using Welririx.Core.Formatter;
	using Welririx.Core.Reporting;
	using Welririx.Core.Naming;
	using Welririx.Core.Searching;
	using SDTControls = Welririx.StdDataTypes.Web.Controls;


	//Created: 07/27/2007 4:34:40 PM

	/// <summary>
	/// Summary description for ProblemTrackingApplet.
	/// </summary>
	public class ProblemTrackingApplet : VisualApplet
	{
		#region Public static members
		/// <summary>
		/// CompList key for the single service request component; every method here that reads or
		/// builds the request looks it up by this key.
		/// </summary>
		private const String	m_COMPONENT_ID	= "HITSServiceRequest";
		/// <summary>
		/// State key for the Stack of page names whose top entry tells InitialLoad which page is
		/// loading.
		/// </summary>
		private const String  m_PAGE_LIST = "PageList";
		#endregion
		#region Constructors
	
        public ProblemTrackingApplet()
        {
        }
        #endregion

        #region Protected methods
        protected override string PageUrl
        {
            get
            {
                return PagePath + "/ProblemTracking.aspx";
            }
        }

		public override Result InitView()
		{
			return SetViewPage(PageUrl);
		}
		#endregion

		#region Override Methods
		/// <summary>
		/// This method is called on a commit roll back and transfer function. It can be used to clean up
		/// any state settings that need to be cleaned up
		/// </summary>
		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings ();
			// After this, AddCurrentPage skips its push and RetrieveCurrentPage returns an empty
			// string until SetDefaultValues stores a new stack.
			ClearStateValue(m_PAGE_LIST);
		}
		
		protected override Result SetDefaultValues()
		{
			Result result = Result.Success;

			// Base defaults run first; the new request is built only if they succeed, otherwise
			// the whole result is replaced by one Severe result with code 30107.
			result += base.SetDefaultValues();

			if (result.IsSuccess)
			{
				base.CompList.Clear();

				//Clean the PageList
				SaveStateValue(m_PAGE_LIST, null);
				// An empty stack makes RetrieveCurrentPage return an empty string, so InitialLoad
				// skips the confirmation branch until a save pushes a page.
				Stack oPageList = new Stack();
				if (oPageList != null)
				{
					SaveStateValue(m_PAGE_LIST, oPageList);
				}
				
				//Create Component
				if (CompList.GetByID(m_COMPONENT_ID) == null)
				{
					// Created by type name through ServerApplication for the current user; if
					// NewComponent returns null, nothing is added and later lookups by
					// m_COMPONENT_ID find no request.
					CustomerService.IHITSServiceRequest oHITSServiceRequest = (CustomerService.IHITSServiceRequest)ServerApplication.NewComponent("Welririx.HITS.CustomerService.HITSServiceRequest",null,CurrentUser);
					if (oHITSServiceRequest != null)
					{
						oHITSServiceRequest.TakenBy = CurrentUser.Employee;
						oHITSServiceRequest.InitiatedDateTime =  ServerApplication.GetDateNow();
						//Must be hardcoded
						oHITSServiceRequest.Agency = 1;
						oHITSServiceRequest.Problem.Code = "TBD";
						oHITSServiceRequest.HITSSource.Code = "QA";
					
						CompList.Add(oHITSServiceRequest, m_COMPONENT_ID);	
					}
				}
			}
			else
			{
                result = new Result(30107L, ResultSeverity.Severe, "Error Initialising View in Product Applet");
			}	
			return result;
		}

		protected override	Result	InitialLoad()
		{
			Result	result = Result.Success;
			result += base.InitialLoad();
			if (result.IsSuccess)
			{
				// The top page name has its query string removed, so "PostSubmitHitsSR.aspx?Msg=x"
				// still matches; with an empty or missing stack this is an empty string and the
				// branch is skipped.
				string sCurrentPage = RetrieveCurrentPage ();

				if (sCurrentPage.CompareTo("PostSubmitHitsSR.aspx") == 0)
				{
					//Show ServiceRequest Number
					CustomerService.IHITSServiceRequest oHITSServiceRequest = (CustomerService.IHITSServiceRequest)CompList.GetByID(m_COMPONENT_ID);
					if (oHITSServiceRequest != null)
					{
						result += SetControlValue("lbServReqNo",oHITSServiceRequest.ServiceRequestNumber.ToString()); 
					}

					// Get Summary String
					String sSummary = "";
					if (result.IsSuccess)
						result += GetSummaryString(ref sSummary);

					// Put the Summary String into the Summary Sub Process Box
					if (result.IsSuccess)
					{
						SubProcessBox SummarySubProcessBox = (SubProcessBox)FindControl("SummarySubProcessBox");
						SummarySubProcessBox.Inner = sSummary;
					}
				}
			}
			return result;	
		}

		public Result OpenInfoviewer()
		{
			Result result = Result.Success;

			CustomerService.IHITSServiceRequest oHITSServiceRequest = (CustomerService.IHITSServiceRequest)CompList.GetByID(m_COMPONENT_ID);
			if (oHITSServiceRequest != null)
			{
				result += CallChildApplet("Welririx.HITS.PTInfoViewerApplet", null, oHITSServiceRequest.ServiceRequestNumber);
			}
			return result;
		}

		public Result SaveHitsServiceRequest()
		{
			Result result = Result.Success;

			// When ValidatePageControls fails, nothing is saved and Success is returned.
			if(ValidatePageControls())
			{
				CustomerService.IHITSServiceRequest oHITSServiceRequest = (CustomerService.IHITSServiceRequest)CompList.GetByID(m_COMPONENT_ID);
				if (oHITSServiceRequest != null)
				{
					result += ValidateHitsServiceRequest(oHITSServiceRequest);
					if (result.IsSuccess)
					{
						result += oHITSServiceRequest.CreatePT();
						if (result.IsSuccess)
						{
							string sMessage = "was successfully created.";
							// Pushed before switching views so that InitialLoad for the new page
							// finds this name on top of the stack and fills in the number and
							// summary.
							AddCurrentPage("PostSubmitHitsSR.aspx");
							result += SetViewPage(PagePath + "/PostSubmitHitsSR.aspx?Msg=" + sMessage);
						}
					}
					else
					{
						// On validation failure an Error result carrying the accumulated
						// description is added and the request's provider is rolled back.
						result += new Result(1, ResultSeverity.Error, result.Description);
						result += oHITSServiceRequest.GetProvider().Rollback();
					}
				}
			}
			return result;
		}
		public Result RestartProcess()
		{
			Result result = Result.Success;

			result += SetDefaultValues();
			if (result.IsSuccess)
			{
				result += InitView();
			}
			return result;
		}

		public static Result ValidateHitsServiceRequest(CustomerService.IHITSServiceRequest oHITSServiceRequest)
		{
			Result result = Result.Success;

			return result;
		}

		/// <summary>
		/// Pushes the given page onto the page list
		/// </summary>
		protected void AddCurrentPage(string strPageUrl)
		{
			Stack oPageList = (Stack) GetStateValue(m_PAGE_LIST);
			if (oPageList != null)
			{
				oPageList.Push(strPageUrl);
			}
		}

		protected	string	RetrieveCurrentPage()
		{
			string strCurPageUrl = "";
			Stack oPageList = (Stack) GetStateValue(m_PAGE_LIST);

			if (oPageList != null && oPageList.Count > 0 && oPageList.Peek() != null)
			{
				//Get the Current Page
				strCurPageUrl = (string) oPageList.Peek();

				//Remove the querystring
				int nIndex = strCurPageUrl.IndexOf("?");
				// Strips only when '?' is past the first character: "PostSubmitHitsSR.aspx?Msg=x"
				// becomes "PostSubmitHitsSR.aspx", while a string starting with '?' is returned
				// unchanged.
				if (nIndex > 0)
				{
					strCurPageUrl = strCurPageUrl.Substring(0, nIndex); 	
				}
			}
			return strCurPageUrl;
		}

		/// <summary>
		/// Returns the Summary format string
		/// </summary>
		/// <param name="sSummary"> summary string to format </param>
		private Result GetSummaryString(ref String sSummary)
		{
			Result result = Result.Success;
			sSummary= "";

			// Placeholders 0 to 7 are filled in order with agency, taken-by, initiated date,
			// problem, priority, project, software-change key and comments.
			String sSummaryTemplate = "<B>Agency: </B> {0}<BR>"
				+ "<B>Taken By: </B> {1}<BR>"
				+ "<B>Initiated Date: </B> {2}<BR>"
				+ "<B>Problem: </B> {3}<BR>"
				+ "<B>Priority: </B> {4}<BR>"
				+ "<B>Project: </B> {5}<BR>"
				+ "<B>SC#: </B> {6}<BR>"
				+ "<B>Comments: </B> {7}<BR>";

			String sAgency = "";
			String sTakenBy = "";
			String sInitiatedDate = "";
			String sProblem = "";
			String sPriority = "";
			String sProject = "";
			String sSoftwareChange = "";
			String sComments = "";

			CustomerService.IHITSServiceRequest oHITSServiceRequest = (CustomerService.IHITSServiceRequest)CompList.GetByID(m_COMPONENT_ID);
			if (oHITSServiceRequest != null)
			{
				sAgency = oHITSServiceRequest.Agency.ToString();
				sTakenBy = oHITSServiceRequest.TakenBy.ToString();
				sInitiatedDate = oHITSServiceRequest.InitiatedDateTime.ToShortDateString() + " " + oHITSServiceRequest.InitiatedDateTime.ToShortTimeString();
				sProblem = oHITSServiceRequest.Problem.Code;
				sPriority = oHITSServiceRequest.Priority.Code;
				sProject = oHITSServiceRequest.Project.Code;
				sSoftwareChange = oHITSServiceRequest.SoftwareChange.PrimaryKey.ToString();
				sComments = oHITSServiceRequest.Comments;
				// Taken-by, problem, priority, project and comments are HTML-encoded because
				// InitialLoad assigns the summary to SummarySubProcessBox.Inner as markup; agency,
				// date and software-change key go in as formatted values.
				sSummary = string.Format(sSummaryTemplate, sAgency, HttpUtility.HtmlEncode(sTakenBy), sInitiatedDate, HttpUtility.HtmlEncode(sProblem),
					HttpUtility.HtmlEncode(sPriority), HttpUtility.HtmlEncode(sProject), sSoftwareChange, HttpUtility.HtmlEncode(sComments)); 	
			}

			// Always returns Success; with no request component the summary stays empty.
			return result;
		}
		#endregion
	}
}
