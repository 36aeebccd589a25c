/*
 * Declares the controls of the service request lookup page as protected fields, which ASP.NET
 * binds to the markup controls with the same IDs. PTLookUpApplet reads their posted values through
 * keys built from a prefix plus names such as SearchCombo_ddbFixed, so renaming a control changes
 * what the search sees. Page_Load holds no logic.
 */
namespace Welririx.HITS
{
	using System;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	using Welririx.UI.Web;
	using Welririx.UI.Web.Controls;

	/// <summary>
	///		Summary description for PTLookUp.
	/// </summary>
	public class PTLookUp : System.Web.UI.UserControl
	{
		#region Layout Controls

		protected Welririx.UI.Web.Controls.EditBox EBServiceRequestNumber;
        protected Welririx.UI.Web.Controls.EditBox EBTakenBy;
        protected Welririx.UI.Web.Controls.EditBox EBAgency;
        protected Welririx.UI.Web.Controls.EditBox EBPriority;
        protected Welririx.UI.Web.Controls.EditBox EBReleasePriority;
        protected Welririx.UI.Web.Controls.EditBox EBResponsibility;
        protected Welririx.UI.Web.Controls.EditBox EBProject;
        protected Welririx.UI.Web.Controls.EditBox EBSoftwareChange;
        protected Welririx.UI.Web.Controls.EditBox EBSystemLocation;
        protected Welririx.UI.Web.Controls.EditBox EBParentServiceRequest;
        /// <summary>
        /// PTLookUpApplet finds this grid's state by a key ending in "Grid1" and reads the selected
        /// rows' request numbers from it, so the ID must keep that ending.
        /// </summary>
        protected Welririx.UI.Web.Controls.Grid Grid1;
        protected Welririx.UI.Web.Controls.GridColumn GridColumn;
        protected Welririx.UI.Web.Controls.SearchRange SearchRange1;
        protected Welririx.UI.Web.Controls.MenuCommand menuReceive;
        protected Welririx.UI.Web.Controls.MenuCommand menuAssign;
        protected Welririx.UI.Web.Controls.MenuCommand menuRecvAssgn;
        protected Welririx.UI.Web.Controls.MenuCommand menuCommand2;
        protected Welririx.UI.Web.Controls.MenuCommand menuCommand3;
        protected Welririx.UI.Web.Controls.MenuCommand menuCommand4;
        protected Welririx.UI.Web.Controls.EditBox ebProblem;
        protected Welririx.UI.Web.Controls.EditBox ebSource;
        protected Welririx.UI.Web.Controls.EditBox ebFixedBy;
        protected Welririx.UI.Web.Controls.SearchRange srFixedDate;
        protected Welririx.UI.Web.Controls.EditBox ebResolution;
        protected Welririx.UI.Web.Controls.SearchRange srResolutionDate;
        /// <summary>
        /// "B" turns the fixed filter off; any other value is matched against IsFixed.
        /// </summary>
        protected Welririx.UI.Web.Controls.DropDownBox ddbFixed;
        /// <summary>
        /// "B" turns the resolved filter off, "Y" matches only resolved requests, and any other
        /// value matches requests whose IsResolved is null or "N".
        /// </summary>
        protected Welririx.UI.Web.Controls.DropDownBox ddbResolved;
        protected Welririx.UI.Web.Controls.DropDownItem ddiYes;
        protected Welririx.UI.Web.Controls.DropDownItem ddiNo;
        protected Welririx.UI.Web.Controls.DropDownItem ddiBoth;
        protected Welririx.UI.Web.Controls.DropDownItem ddiFixedBoth;
        protected Welririx.UI.Web.Controls.DropDownItem ddiFixedYes;
        protected Welririx.UI.Web.Controls.DropDownItem ddiFixedNo;
        protected Welririx.UI.Web.Controls.GridColumn gcInspLogKey;
        protected Welririx.UI.Web.Controls.GridColumn gcInspectedBy;
        /// <summary>
        /// All, QA, SE and Not choose how rows are filtered by the department of their last
        /// received inspection; any other value leaves the rows unchanged.
        /// </summary>
        protected Welririx.UI.Web.Controls.DropDownBox ddbReceived;
        /// <summary>
        /// PTLookUpApplet takes the part of this box's client ID before "gbLookup" as the prefix
        /// for the control keys it reads.
        /// </summary>
        protected Welririx.UI.Web.Controls.GroupBox gbLookup;
        /// <summary>
        /// These checkboxes choose which text columns ebComments is matched against; cbContains
        /// wraps the text in % so it can match anywhere in a value.
        /// </summary>
        protected Welririx.UI.Web.Controls.CheckBox cbError;
        protected Welririx.UI.Web.Controls.CheckBox cbInsp;
        protected Welririx.UI.Web.Controls.CheckBox cbRes;
        protected Welririx.UI.Web.Controls.CheckBox cbCaller;
        protected Welririx.UI.Web.Controls.CheckBox cbContains;
        protected Welririx.UI.Web.Controls.EditBox ebComments;
        protected Welririx.UI.Web.Controls.GroupArea gaComments;
        protected Welririx.UI.Web.Controls.EditBox ebInspType;
        protected Welririx.UI.Web.Controls.EditBox ebInspBy;
        protected Welririx.UI.Web.Controls.SearchRange srInspDate;
        protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
		
		#endregion
			private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
		}

		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent runs before base.OnInit so Page_Load is attached before the
		/// control's own initialization.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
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
		#endregion

	}
}
