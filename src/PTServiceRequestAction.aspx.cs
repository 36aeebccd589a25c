namespace Welririx.HITS 
{
	using System;
	using Welririx.Core;
	using Welririx.Core.Business;
	using Welririx.Core.Data;
	using Welririx.Core.AccessControl;
	using Welririx.Resources;
	using Welririx.UI.Web.Controls;
	using Welririx.Players.Workflow;
	using Welririx.HITS.CustomerService;

	/// <summary>
	/// Inspection logger Applet (PTServiceRequestAction.aspx) is mainly designed for logging inspection based on Service Request number. 
	/// Additionally, It can be also used for assigning one or more service request to ewalk user in Public Works. It will log the Inspection
	/// "RECD" on the service request for this purposed.  
	/// </summary>
	//-- Use PTServiceRequestAction.aspx (Instead of PTServiceRequestAction.aspx.cs)to set up Event Handlers
	public class PTServiceRequestAction : Welririx.UI.Web.Controls.Page  //-- Use Welririx.UI.Web.BusinessObjectPage for BO related page
	{
		#region Control Declarations
		/// <summary>
		/// NavigationBar on the page.
		/// </summary>
		protected Welririx.UI.Web.Controls.NavigationBar NBServiceRequestAction;
		/// <summary>
		/// These fields carry the inspection type, inspector and time that the parent applet reads
		/// when OK is clicked.
		/// </summary>
		protected Welririx.UI.Web.Controls.EditBox EBInspectionType;
		protected Welririx.UI.Web.Controls.EditBox EBInspectedDateTime;
		protected Welririx.UI.Web.Controls.EditBox EBInspectedBy;
		protected Welririx.UI.Web.Controls.Label Label1;
		/// <summary>
		/// The parent applet casts this value to bool, so the box must always yield true or false.
		/// </summary>
		protected Welririx.UI.Web.Controls.CheckBox CBShowInspectionNote;
		protected Welririx.UI.Web.Controls.HTMLComments HTMLCComments;
        protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
		#endregion

		/// <summary>
		/// Handles the Page Load event
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// The header title is set on every load, postbacks included.
			this.HeaderTitle = "ProblemTrackingApplet";
		}
		#region Web_Form_Designer_generated_code
		/// <summary>
		/// This event handler for web form designer. 
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			// The designer wiring runs before the base initialization, so Page_Load is attached
			// before any Load event fires.
			base.OnInit(e);
		}
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}//-- The End of namespace Welririx.HITS
