/*
 * Code-behind for the inspection log page. It declares the page controls, hooks Page_Load to the
 * Load event during init, and sets the page header title when the page loads.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;


using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Security;
using Welririx.Core.EnterpriseServices;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.HITS
{
	public class PTInspectionLog : Welririx.UI.Web.Controls.Page
	{
		protected Welririx.UI.Web.Controls.NavigationBar NBPTInspectionLog;
		protected Welririx.UI.Web.Controls.EditBox EBInspectionType;
		protected Welririx.UI.Web.Controls.EditBox EBInspectedDateTime;
		protected Welririx.UI.Web.Controls.EditBox EBInspectedBy;
		protected Welririx.UI.Web.Controls.HTMLComments HTMLCComments;
		protected Welririx.UI.Web.Controls.Label Label1;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			this.HeaderTitle = "ProblemTrackingApplet";
		}
		override protected void OnInit(EventArgs e)
		{
			// The Load handler is attached before base.OnInit runs, so it is in place when the
			// page raises Load.
			InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
	}
}
