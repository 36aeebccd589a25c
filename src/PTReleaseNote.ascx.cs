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
	///		Summary description for PTReleaseNote.
	/// </summary>
	public class PTReleaseNote : System.Web.UI.UserControl
	{
		#region Layout Controls

		/// <summary>
		/// The grid and edit box are bound by ID to controls in the markup, so their names must
		/// match the control IDs there.
		/// </summary>
		protected Welririx.UI.Web.Controls.Grid Grid1;
        protected Welririx.UI.Web.Controls.EditBox EBReleaseNoteBy;
		
		#endregion
			private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
		}

		#region Web Form Designer generated code
		/// <summary>
		/// The handler is wired before base.OnInit runs.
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
