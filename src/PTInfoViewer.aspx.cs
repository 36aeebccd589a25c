/*
 * Code-behind for a page that displays one HITS service request: the protected fields give code
 * access to the edit boxes, grids, comment blocks, attachments control and buttons declared in the
 * markup, and the page's own logic only sets its header title.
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
	using Welririx.Core.Reporting;
	using Welririx.Core.Searching;
	using Welririx.Core.UI.Web;
	using Welririx.Core.UI.Web.Controls;


	public class PTInfoViewer : InfoViewerPage
	{
		#region Protected/Private Members
		//Controls
		protected NavigationBar NBPTInfoViewerApplet;
		/// <summary>
		/// Each field name must match a control ID in the page markup, because ASP.NET binds
		/// declared controls to protected fields of the same name; a control missing from the
		/// markup leaves its field null.
		/// </summary>
		protected EditBox EBServiceRequestNumber;
		protected EditBox EBTakenBy;
		protected EditBox EBInitiatedDateTime;
		protected EditBox EBAgency;
		protected EditBox EBPriority;
		protected EditBox EBReleasePriority;
		protected EditBox EBResponsibility;
		protected EditBox EBProject;
		protected EditBox EBSoftwareChange;
		protected EditBox EBSystemLocation;
		protected EditBox EBParentServiceRequest;
		protected EditBox EBFixedBy;
		protected EditBox EBFixedDateTime;
		protected EditBox EBFixHours;
		protected EditBox EBResolution;
		protected EditBox EBResolvedDateTime;
		protected Grid GDPTInfoViewerApplet0;
		protected Welririx.UI.Web.Controls.HTMLComments HTMLCComments;
		protected Welririx.UI.Web.Controls.HTMLComments HTMLCResolutionNotes;
		protected GroupBox GroupBox1;
		protected GroupBox GroupBox2;
		protected Button button1;
		protected Button button2;
		protected Button button3;
		protected Button button4;
		protected Button button5;
		protected Button button6;
		protected AttachmentsCtl AttachmentsCtl1;
		protected Grid GDChildServiceRequest;
		protected GroupBox GroupBox3;
		protected Grid Grid1;



		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			// The title is assigned on every request, postbacks included, since there is no
			// IsPostBack check.
			HeaderTitle = "HITS Service Request InfoViewer";
		}

		protected override void OnInit(EventArgs e)
		{
			// Attaches Page_Load before the base initialisation runs, so the header title is set
			// once the Load event fires.
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}
	}
}
