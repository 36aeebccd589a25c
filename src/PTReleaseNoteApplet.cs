/*
 * Release-note search applet that limits results by employee: InitView opens the search control
 * with a filter to the signed-in employee's notes. PerformSearch, when a grid is present, filters
 * on the employee entered in EBReleaseNoteBy or else falls back to the base search. InitialLoad
 * and SetDefaultValues only defer to the base class.
 */
namespace Welririx.HITS
{
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Welririx.Core;
	using Welririx.Core.Data;
	using Welririx.Core.AccessControl;
	using Welririx.Resources;
	using Welririx.Core.Business;
	using Welririx.UI.Web.Controls;
	using Welririx.UI.Web;
	using Welririx.Search;
	/// <summary>
	///		Search applet for release notes.
	/// </summary>
	public class PTReleaseNoteApplet: SearchApplet
	{
		#region Form control constants

		const string m_SERVREQ_RELNOTE = "ServReqRelNote";//LocalStringID for 'Release Note'
		#endregion  
		/// <summary>
		/// Constructor for PTReleaseNoteApplet
		/// </summary>
		public PTReleaseNoteApplet()
		{	
		}
		public Result InitView(bool modal)
		{
			DBOperativeCollection dbopcollection = new DBOperativeCollection();
			//Added restriction so that only Release Notes assigned to the employee will be displayed
			dbopcollection.Add(new IDOperativeByCommonID("HITS",
				"ReleaseNote.ReleaseNoteBy.EmployeeID",
				ComparisonOperator.EqualToLiterally,
				this.VContext.CurrentUser.Employee.EmployeeID));

			// The filter collection goes to the base InitView with the PTReleaseNote.ascx path
			// under PagePath.
			return base.InitView(modal, true, this.PagePath + "/PTReleaseNote.ascx", dbopcollection);
		}

		protected override Result InitialLoad()
		{
			Result result = Result.Success;
			// Starting from Success and adding with += makes the base outcome this method's
			// result.
			result += base.InitialLoad();
			return result;
		}

		protected override Result SetDefaultValues()
		{
			Result result = Result.Success;
			result += base.SetDefaultValues();    
			return result;
		}

		public override Result PerformSearch() 
		{ 
			Result result = Result.Success;
			// If no grid value is found, no search runs and Success is returned.
			GridState gridState = (GridState) this.GetControlValueContaining("Grid1");

			if (gridState != null) 
			{ 

				object releaseNoteBy = this.GetControlValueContaining("EBReleaseNoteBy"); 

				// A null, empty or blank entry such as "  " uses the base search; otherwise the
				// entry, untrimmed, is compared literally with the employee ID.
				if (releaseNoteBy != null && releaseNoteBy.ToString().Trim() != "") 
				{   DBOperativeCollection dbOpColl = new DBOperativeCollection(); 
					dbOpColl.Add(new IDOperativeByCommonID("HITS", 
						"ReleaseNote.ReleaseNoteBy.EmployeeID", 
						ComparisonOperator.EqualToLiterally, releaseNoteBy)); 

					result += base.PerformSearchAddingWhereOps (dbOpColl); 
				} 
				else
					result += base.PerformSearch();
			} 

			return result; 
		}

	
	}
}
