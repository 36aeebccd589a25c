// Stand-in for the maker's framework (Welririx.Search): a search applet runs the SQL view named
// after its user control, with where-operatives as parameters, and fills its grid.
namespace Welririx.Search
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Data;
	using System.Globalization;
	using System.IO;
	using Welririx.Core;
	using Welririx.Core.Business.DataStore;
	using Welririx.Core.Data;
	using Welririx.UI.Web;
	using Welririx.UI.Web.Controls;

	public class SearchApplet : VisualApplet
	{
		private DBOperativeCollection m_ViewOperatives;
		private bool m_SearchNow;
		/// <summary>The view's search fields by search key, each with the view column it binds.</summary>
		internal readonly Hashtable m_Columns = new Hashtable();

		public Result InitView(bool modal, string path)
		{
			return InitView(modal, false, path, null);
		}

		public Result InitView(bool modal, bool searchNow, string path, DBOperativeCollection operatives)
		{
			m_ViewOperatives = operatives;
			m_SearchNow = searchNow;
			return SetViewPage(path);
		}

		internal override Result ViewOpened()
		{
			return m_SearchNow ? PerformSearch() : Result.Success;
		}

		internal override object[] HandBack()
		{
			return new object[] { Grid };
		}

		private GridState Grid
		{
			get { return GetControlValueContaining("Grid") as GridState; }
		}

		public virtual Result PerformSearch()
		{
			return PerformSearchAddingWhereOps(null);
		}

		public Result PerformSearchAddingWhereOps(DBOperativeCollection operatives)
		{
			GridState grid = Grid;
			if (grid == null)
				return Result.Success;
			List<object> values = new List<object>();
			List<string> where = new List<string>();
			if (m_ViewOperatives != null && m_ViewOperatives.Count > 0)
				where.Add("(" + m_ViewOperatives.ToSql("AND", values) + ")");
			if (operatives != null && operatives.Count > 0)
				where.Add("(" + operatives.ToSql("AND", values) + ")");
			// A search field with a value: an edit box is column LIKE text, a range "from..to" whose
			// "to" takes in its whole day when it is a date.
			foreach (DictionaryEntry field in m_Columns)
			{
				string text = Convert.ToString(VContext.ControlValues[field.Key]).Trim();
				string column = DBOperative.Column((string)field.Value);
				if (text == "")
					continue;
				if (!((string)field.Key).StartsWith("SearchRange_"))
				{
					where.Add(column + " LIKE " + DBOperative.Parameter(values, text));
					continue;
				}
				string[] range = text.Split(new[] { ".." }, 2, StringSplitOptions.None);
				string from = range[0].Trim(), to = range.Length > 1 ? range[1].Trim() : "";
				DateTime day;
				if (from != "")
					where.Add(column + " >= " + DBOperative.Parameter(values, from));
				if (to == "")
					continue;
				if (DateTime.TryParseExact(to, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out day))
					where.Add(column + " < " + DBOperative.Parameter(values, day.AddDays(1).ToString("yyyy-MM-dd")));
				else
					where.Add(column + " <= " + DBOperative.Parameter(values, to));
			}
			string sql = "SELECT * FROM \"" + Path.GetFileNameWithoutExtension(m_View) + "\""
				+ (where.Count > 0 ? " WHERE " + string.Join(" AND ", where.ToArray()) : "") + " ORDER BY 1";

			DataTable table = new DataTable();
			Hashtable seen = new Hashtable();
			using (IDataReader reader = DataProvider.Current.CreateCommand(sql, values.ToArray()).ExecuteReader())
			{
				for (int i = 0; i < reader.FieldCount; i++)
					table.Columns.Add(reader.GetName(i), typeof(object));
				while (reader.Read())
				{
					object[] row = new object[reader.FieldCount];
					reader.GetValues(row);
					if (seen.ContainsKey(row[0]))
						continue;
					seen[row[0]] = true;
					table.Rows.Add(row);
				}
			}
			grid.SetData(table);
			return table.Rows.Count > 0 ? Result.Success : Result.NoDataFound;
		}
	}
}
