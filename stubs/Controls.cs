// Stand-in for the maker's framework (Welririx.UI.Web.Controls): the page base that hands itself
// to the applet and binds its controls to component properties, the controls that the HITS
// pages declare (each derives from the nearest System.Web control), grid state and commands.
namespace Welririx.UI.Web.Controls
{
	using System;
	using System.Collections;
	using System.Data;
	using System.Globalization;
	using System.Web.UI;
	using Welririx.Core;
	using Welririx.UI.Web;
	using WebControls = System.Web.UI.WebControls;

	/// <summary>A control that shows one value; Bind is the component property path it shows.</summary>
	internal interface IValueControl
	{
		string Bind { get; }
		object Value { get; set; }
	}

	internal static class Paths
	{
		public static object Read(object target, string path)
		{
			foreach (string name in path.Split('.'))
			{
				if (target == null)
					return null;
				target = target.GetType().GetProperty(name).GetValue(target, null);
			}
			return target;
		}

		public static void Write(object target, string path, string text)
		{
			int last = path.LastIndexOf('.');
			if (last >= 0)
				target = Read(target, path.Substring(0, last));
			System.Reflection.PropertyInfo property = target.GetType().GetProperty(path.Substring(last + 1));
			property.SetValue(target, Parse(text, property.PropertyType), null);
		}

		public static object Parse(string text, Type type)
		{
			text = text.Trim();
			if (type == typeof(string))
				return text;
			if (type == typeof(bool))
				return text == "Y" || text == "1" || text.ToLower() == "true" || text.ToLower() == "yes";
			if (type == typeof(DateTime))
				return text == "" ? DateTime.MinValue : DateTime.Parse(text, CultureInfo.InvariantCulture);
			return Convert.ChangeType(text == "" ? "0" : text, type, CultureInfo.InvariantCulture);
		}

		public static string Format(object value)
		{
			if (value is DateTime)
				return (DateTime)value == DateTime.MinValue ? "" : ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss");
			return value == null ? "" : Convert.ToString(value, CultureInfo.InvariantCulture);
		}
	}

	public class Page : System.Web.UI.Page
	{
		public string HeaderTitle { get; set; }

		public Result AddCommand(object command)
		{
			Host.Print("command: " + command.GetType().Name);
			return Result.Success;
		}

		/// <summary>Hands the page to the applet being shown, runs its InitialLoad, then shows the
		/// bound components' values (except those the applet set) and keeps the control values.</summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			VisualApplet applet = Host.Rendering;
			if (applet == null)
				return;
			applet.Page = this;
			applet.m_SetByApplet.Clear();
			applet.m_Binds.Clear();
			Host.Run(applet.InitialLoad);
			foreach (Control control in Host.AllControls(this))
			{
				IValueControl valueControl = control as IValueControl;
				if (valueControl != null)
				{
					if (!string.IsNullOrEmpty(valueControl.Bind))
					{
						applet.m_Binds[control.ID] = valueControl.Bind;
						if (!applet.m_SetByApplet.ContainsKey(control.ID))
							valueControl.Value = applet.ReadPath(valueControl.Bind);
					}
					applet.VContext.ControlValues[control.ID] = valueControl.Value;
				}
				Grid grid = control as Grid;
				if (grid != null)
				{
					GridState state = applet.VContext.ControlValues[grid.ID] as GridState ?? new GridState();
					state.Source = applet.CompList.GetByID(grid.Bind);
					state.Columns = grid.Columns.Split(',');
					state.Refresh(true);
					applet.VContext.ControlValues[grid.ID] = state;
				}
			}
		}
	}

	public class InfoViewerPage : Page
	{
	}

	public class EditBox : WebControls.TextBox, IValueControl
	{
		public string Bind { get; set; }
		public object Value { get { return Text; } set { Text = Paths.Format(value); } }
	}

	public class HTMLComments : EditBox
	{
	}

	public class Label : WebControls.Label, IValueControl
	{
		public string Bind { get; set; }
		public object Value { get { return Text; } set { Text = Paths.Format(value); } }
	}

	public class CheckBox : WebControls.CheckBox, IValueControl
	{
		public string Bind { get; set; }
		public object Value { get { return Checked; } set { Checked = value is bool ? (bool)value : Paths.Format(value) == "Y"; } }
	}

	public class SubProcessBox : WebControls.WebControl, IValueControl
	{
		public string Inner { get; set; }
		public string Bind { get { return null; } }
		public object Value { get { return Inner; } set { Inner = Paths.Format(value); } }

		protected override void RenderContents(HtmlTextWriter writer)
		{
			writer.Write(Inner);
		}
	}

	public class Grid : WebControls.WebControl
	{
		/// <summary>The ID of the component collection the grid lists.</summary>
		public string Bind { get; set; }
		/// <summary>The listed property paths, comma separated; the first is the row's key.</summary>
		public string Columns { get; set; }
	}

	public class GridColumn : Control
	{
		public string Bind { get; set; }
	}

	public class Button : WebControls.Button { }
	public class DropDownBox : WebControls.DropDownList { }
	public class DropDownItem : Control { }
	public class NavigationBar : WebControls.WebControl { }
	public class GroupBox : WebControls.Panel { }
	public class GroupArea : WebControls.Panel { }
	public class AttachmentsCtl : WebControls.WebControl { }
	public class TextTemplate : WebControls.WebControl { }
	public class SearchRange : WebControls.WebControl { }
	public class MenuCommand : WebControls.WebControl { }

	public class CmdShowMessageBox
	{
		public enum MessageBoxButton { OK, Cancel, Yes, No, MB_OK, MB_MODALVIEW }
		public enum MessageBoxType { OK, YesNo }
	}

	public class CmdUpdateRecordSuccess
	{
	}

	public class GridState
	{
		private readonly ArrayList m_DeletedKeys = new ArrayList();
		private readonly ArrayList m_SelectedRows = new ArrayList();

		internal object Source { get; set; }
		internal string[] Columns { get; set; }

		public DataView Data { get; private set; }
		public ArrayList DeletedKeys { get { return m_DeletedKeys; } }
		public ArrayList SelectedRows { get { return m_SelectedRows; } }

		/// <summary>Lists the source collection's items again.</summary>
		public Result Refresh(bool reload)
		{
			IEnumerable items = Source as IEnumerable;
			if (items == null || Columns == null)
				return Result.Success;
			DataTable table = new DataTable();
			foreach (string column in Columns)
				table.Columns.Add(column, typeof(object));
			foreach (object item in items)
			{
				DataRow row = table.NewRow();
				foreach (string column in Columns)
					row[column] = Paths.Format(Paths.Read(item, column));
				table.Rows.Add(row);
			}
			SetData(table);
			return Result.Success;
		}

		internal void SetData(DataTable table)
		{
			Data = table.DefaultView;
			m_DeletedKeys.Clear();
			m_SelectedRows.Clear();
		}

		internal void Select(int index)
		{
			GridRow row = new GridRow();
			foreach (DataColumn column in Data.Table.Columns)
				row.Cells.Add(new GridCell(new GridColumn { ID = column.ColumnName, Bind = column.ColumnName }, Data[index][column.ColumnName]));
			m_SelectedRows.Add(row);
		}

		public class GridRow
		{
			private readonly ArrayList m_Cells = new ArrayList();
			public ArrayList Cells { get { return m_Cells; } }
		}

		public class GridCell
		{
			internal GridCell(GridColumn column, object value)
			{
				Column = column;
				Value = value;
			}

			public GridColumn Column { get; private set; }
			public object Value { get; private set; }
		}
	}
}
