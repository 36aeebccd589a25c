/*
 * Code-behind for the confirmation page shown after a HITS service request is created.
 * ProblemTrackingApplet.SaveHitsServiceRequest pushes PostSubmitHitsSR.aspx onto its page list and
 * navigates here with a Msg query value. The applet's InitialLoad then writes the service request
 * number into lbServReqNo and an HTML summary into SummarySubProcessBox, while this page only
 * copies Msg into lbMessage.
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

	public class PostSubmitHitsSR : Page
	{
		#region Protected/Private Members
		//Controls
		protected NavigationBar NavigationBar1;
		protected Label lbServReqNo;
		protected Label Label1;
		protected Label lbMessage;
		protected SubProcessBox SummarySubProcessBox;
		protected TextTemplate TextTemplate1;
		protected GroupBox GroupBox1;

		#endregion

		#region Web Form Designer generated code

		protected override void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.ID = "PostSubmitHitsSR";
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Msg comes straight from the URL and is HTML-encoded, so any markup in it shows as
			// text instead of being rendered.
			lbMessage.Text =  System.Web.HttpUtility.HtmlEncode(Request.QueryString["Msg"]);
		}
	}
}
