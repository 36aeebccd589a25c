/*
 * Code-behind for the entry form used to create a HITS service request.
 * ProblemTrackingApplet.InitView shows this page after SetDefaultValues has created the request
 * component and prefilled taken-by, initiated time, agency, problem code and source code. The
 * class declares the edit boxes, buttons, attachments and comments controls, and its own logic
 * only sets the header title.
 */
namespace Welririx.HITS
{
	using System;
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
	using Welririx.Core.Searching;
	using Welririx.Core.Upgrade;
	using Welririx.Core.NewReplication;
	using Welririx.Core.Naming;
	using Welririx.Core.Reporting;
	using Welririx.Core.UI.Web;
	using Welririx.Core.UI.Web.Controls;
	using Welririx.Search;

	using Welririx.Core.Business.Exceptions;


	using Controls = Welririx.UI.Web.Controls;

	public class ProblemTracking : Page
	{
        #region Protected/Private Members
		// Controls
		protected NavigationBar NBProblemTracking;
		protected GroupBox GroupBox1;
		protected EditBox EBInitiatedDateTime;
		protected EditBox EBTakenBy;
		protected EditBox EBResponsibility;
		protected EditBox EBSystemLocation;
		protected EditBox EBSoftwareChange;
		protected EditBox EBProject;
		protected EditBox EBProblem;
		protected EditBox EBPriority;
		protected EditBox EBHITSSource;
		protected GroupBox GroupBox2;

		protected Button button1;
		protected Button button2;
		protected Button button3;
		protected EditBox EBReleasePriority;
		protected EditBox EBAgency;
		protected AttachmentsCtl AttachmentsCtl1;
		protected EditBox EBParentLink;
		protected Welririx.UI.Web.Controls.HTMLComments HTMLCComments;

		#endregion
		#region Page Event Handlers

		protected override void OnInit(EventArgs e)
		{
			// InitializeComponent must come before base.OnInit: it attaches Page_Load and sets
			// HeaderTitle, so the title is already assigned when base initialisation runs.
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			HeaderTitle = "ProblemTrackingApplet" ;
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Assigns the same title again at load time, on every request including postbacks, so
			// the header keeps this value even if something changed it after initialisation.
			HeaderTitle = "ProblemTrackingApplet" ;
		}
	}
}
