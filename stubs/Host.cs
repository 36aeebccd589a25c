// Stand-in for the maker's host program: signs in an employee, makes the ASP.NET domain over
// the web application and drives its applets with typed commands, one a line, printing what a
// user would see. Run as: mono src/bin/Welririx.exe <EmployeeID>
namespace Welririx
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Data;
	using System.IO;
	using System.Linq;
	using System.Reflection;
	using System.Text;
	using System.Text.RegularExpressions;
	using System.Threading;
	using System.Web;
	using System.Web.Hosting;
	using System.Web.UI;
	using Welririx.Core;
	using Welririx.Core.AccessControl;
	using Welririx.Core.Business;
	using Welririx.Search;
	using Welririx.UI.Web;
	using Welririx.UI.Web.Controls;
	using Welririx.UI.Web.Events;

	public class Host : MarshalByRefObject
	{
		private static readonly StringBuilder m_Output = new StringBuilder();
		private static readonly List<VisualApplet> m_Applets = new List<VisualApplet>();
		private static readonly Hashtable m_Session = new Hashtable();
		private static IAccessUserBase m_User;
		private static int m_Instances;

		internal static VisualApplet Rendering;
		internal static EventDelegate PendingAnswer;

		public static int Main(string[] args)
		{
			if (args.Length != 1)
			{
				Console.WriteLine("usage: mono src/bin/Welririx.exe <EmployeeID>");
				return 2;
			}
			string root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ".."));
			Host host = (Host)ApplicationHost.CreateApplicationHost(typeof(Host), "/", root);
			string signedIn = host.SignIn(args[0]);
			Console.Write(signedIn);
			if (!signedIn.StartsWith("signed in"))
				return 1;
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				if (line.Trim().Length > 0 && !line.StartsWith("#"))
					Console.Write(host.Execute(line.Trim()));
			}
			return 0;
		}

		public override object InitializeLifetimeService()
		{
			return null;
		}

		internal static void Print(string text)
		{
			m_Output.AppendLine(text);
		}

		internal static void Report(Result result)
		{
			if (result != null && !result.IsSuccess)
				Print("failed: " + result);
		}

		/// <summary>Runs a step of the project's code; an exception is printed and the session goes on.</summary>
		internal static void Run(Func<Result> step)
		{
			try
			{
				Report(step());
			}
			catch (Exception e)
			{
				while (e is TargetInvocationException && e.InnerException != null)
					e = e.InnerException;
				Print("error: " + e.GetType().Name + ": " + e.Message);
			}
		}

		internal static IEnumerable<Control> AllControls(Control parent)
		{
			foreach (Control control in parent.Controls)
			{
				yield return control;
				foreach (Control child in AllControls(control))
					yield return child;
			}
		}

		private static VisualApplet Active
		{
			get { return m_Applets.Count > 0 ? m_Applets[m_Applets.Count - 1] : null; }
		}

		public string SignIn(string employeeId)
		{
			foreach (string file in Directory.GetFiles(Path.Combine(HttpRuntime.AppDomainAppPath, "bin"), "*.dll"))
				Assembly.Load(AssemblyName.GetAssemblyName(file));
			Employee employee = new Employee { EmployeeID = employeeId };
			try
			{
				if (employee.LoadByKey().IsNoDataFound)
					return "unknown employee " + employeeId + Environment.NewLine;
			}
			catch (Exception e)
			{
				return "cannot read the database (create it from src/HITS.sql): " + e.Message + Environment.NewLine;
			}
			m_User = new AccessUser(employee);
			return "signed in as " + employee.Name + " (" + employee.Department.Code + ")" + Environment.NewLine;
		}

		public string Execute(string line)
		{
			m_Output.Length = 0;
			Print("> " + line);
			string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			Run(() => Dispatch(words, line));
			Run(Settle);
			return m_Output.ToString();
		}

		private Result Dispatch(string[] words, string line)
		{
			VisualApplet applet = Active;
			object[] args = words.Skip(2).Select(Argument).ToArray();
			if (words[0] == "open")
				return StartApplet(words[1], null, null, args);
			if (applet == null)
			{
				Print("no applet is open");
				return Result.Success;
			}
			switch (words[0])
			{
				case "value":
					string text = line.Substring(line.IndexOf(words[1], words[0].Length) + words[1].Length).Trim();
					object old = applet.VContext.ControlValues[words[1]];
					applet.VContext.ControlValues[words[1]] = old is bool ? Paths.Parse(text, typeof(bool)) : text;
					if (applet.m_Binds.ContainsKey(words[1]))
						applet.WritePath((string)applet.m_Binds[words[1]], text);
					return Result.Success;
				case "select":
					GridState grid = (GridState)applet.GetControlValueContaining(words[1]);
					grid.SelectedRows.Clear();
					foreach (object row in args)
						grid.Select((int)row);
					Print("selected " + grid.SelectedRows.Count + " rows");
					return Result.Success;
				case "delete":
					((GridState)applet.GetControlValueContaining(words[1])).DeletedKeys.Add(words[2]);
					return Result.Success;
				case "click":
					MethodInfo method = applet.GetType().GetMethod(words[1]);
					if (method == null)
					{
						Print("no method " + words[1] + " on " + applet.GetType().Name);
						return Result.Success;
					}
					ParameterInfo[] parameters = method.GetParameters();
					if (parameters.Length > 0 && parameters[parameters.Length - 1].IsDefined(typeof(ParamArrayAttribute), false))
						args = new object[] { args };
					Result clicked = (Result)method.Invoke(applet, args);
					if (applet is SearchApplet && Active == applet && !applet.m_ViewPending)
						ShowGrids(applet);
					return clicked;
				case "answer":
					EventDelegate answered = PendingAnswer;
					PendingAnswer = null;
					return answered == null ? Result.Success : answered(words[1]);
				case "next":
				case "previous":
					return Move(applet as InfoViewerApplet, words[0] == "next" ? 1 : -1);
				case "close":
					return applet.CloseView();
				case "show":
					Show(applet);
					return Result.Success;
			}
			Print("unknown command " + words[0]);
			return Result.Success;
		}

		private static object Argument(string word)
		{
			int number;
			bool flag;
			if (int.TryParse(word, out number))
				return number;
			if (bool.TryParse(word, out flag))
				return flag;
			return word;
		}

		/// <summary>Makes an applet by class name as the active one, then SetDefaultValues and the fitting InitView.</summary>
		internal static Result StartApplet(string className, VisualApplet parent, EventDelegate callback, object[] args)
		{
			Type type = AppDomain.CurrentDomain.GetAssemblies()
				.Select(a => a.GetType(className) ?? a.GetType("Welririx.HITS." + className))
				.First(t => t != null);
			VisualApplet applet = (VisualApplet)Activator.CreateInstance(type);
			applet.m_Context = new AppletContext(type.Name + (++m_Instances), m_Session, m_User);
			applet.m_Parent = parent;
			applet.m_Callback = callback;
			m_Applets.Add(applet);
			Result result = applet.SetDefaultValues();
			if (!result.IsSuccess)
				return result;
			MethodInfo initView = FittingInitView(type, args);
			if (initView == null && args.Length > 1)
			{
				args = new object[] { args };
				initView = FittingInitView(type, args);
			}
			return result + (Result)initView.Invoke(applet, args);
		}

		/// <summary>The InitView whose parameters take the arguments, the one with most exact types first.</summary>
		private static MethodInfo FittingInitView(Type type, object[] args)
		{
			return type.GetMethods()
				.Where(m => m.Name == "InitView" && m.GetParameters().Length == args.Length
					&& m.GetParameters().Select((p, i) => args[i] == null || p.ParameterType.IsInstanceOfType(args[i])).All(ok => ok))
				.OrderByDescending(m => m.GetParameters().Select((p, i) => args[i] != null && p.ParameterType == args[i].GetType()).Count(exact => exact))
				.FirstOrDefault();
		}

		private static Result Move(InfoViewerApplet viewer, int step)
		{
			int index = viewer.Keys.IndexOf(viewer.CurrentKey) + step;
			if (index < 0 || index >= viewer.Keys.Count)
			{
				Print("no more keys");
				return Result.Success;
			}
			object key = viewer.Keys[index];
			viewer.m_ViewPending = true;
			return step > 0 ? viewer.InfoNextButtonClicked(key, false) : viewer.InfoPreviousButtonClicked(key, false);
		}

		/// <summary>Ends the applets that closed, calling their parents' callbacks, and opens the active applet's view.</summary>
		private static Result Settle()
		{
			for (int guard = 0; guard < 20 && Active != null; guard++)
			{
				VisualApplet applet = Active;
				if (applet.m_Closing)
				{
					m_Applets.Remove(applet);
					applet.CleanUpStateSettings();
					Print("closed " + applet.GetType().Name);
					if (applet.m_Parent != null)
					{
						applet.m_Parent.m_ViewPending = true;
						if (applet.m_Callback != null)
							Run(() => applet.m_Callback(applet.HandBack()));
					}
					else if (Active != null)
						Active.m_ViewPending = true;
				}
				else if (applet.m_ViewPending && applet.m_View != null)
				{
					applet.m_ViewPending = false;
					OpenView(applet);
					Run(applet.ViewOpened);
					ShowGrids(applet);
				}
				else
					break;
			}
			return Result.Success;
		}

		private static void OpenView(VisualApplet applet)
		{
			string[] url = applet.m_View.TrimStart('~', '/').Split(new[] { '?' }, 2);
			applet.Page = null;
			if (url[0].EndsWith(".ascx"))
			{
				OpenSearchView((SearchApplet)applet, url[0]);
				return;
			}
			Rendering = applet;
			HostRequest request = new HostRequest(url[0], url.Length > 1 ? url[1] : "", new StringWriter());
			HttpRuntime.ProcessRequest(request);
			request.Done.WaitOne(TimeSpan.FromMinutes(2));
			Rendering = null;
			if (request.Status != 200 || applet.Page == null)
			{
				Print("error: " + url[0] + " answered " + request.Status + " " + request.Output);
				return;
			}
			Print("view " + url[0] + ": " + applet.Page.HeaderTitle);
			foreach (Control control in AllControls(applet.Page))
			{
				IValueControl valueControl = control as IValueControl;
				if (valueControl != null)
					Print("  " + control.ID + ": " + Paths.Format(valueControl.Value));
			}
		}

		/// <summary>A user control view has no page: the controls in its markup get their starting values
		/// under the search keys (a drop-down its first item), and the search fields' binds become their columns.</summary>
		private static void OpenSearchView(SearchApplet applet, string file)
		{
			Hashtable values = applet.VContext.ControlValues;
			string combo = null;
			foreach (Match tag in Regex.Matches(File.ReadAllText(Path.Combine(HttpRuntime.AppDomainAppPath, file)), @"<w:(\w+)([^>]*)>"))
			{
				string kind = tag.Groups[1].Value;
				string id = Regex.Match(tag.Groups[2].Value, @" ID=""(\w+)""").Groups[1].Value;
				Match bind = Regex.Match(tag.Groups[2].Value, @" (Bind|Value)=""([^""]*)""");
				string key = kind == "EditBox" ? "SearchEdit_" + id : kind == "DropDownBox" ? "SearchCombo_" + id
					: kind == "CheckBox" ? "SearchCheck_" + id : kind == "SearchRange" ? "SearchRange_" + id : kind == "Grid" ? id : null;
				if (kind == "DropDownItem" && combo != null && !values.ContainsKey(combo))
					values[combo] = bind.Groups[2].Value;
				combo = kind == "DropDownBox" ? key : kind == "DropDownItem" ? null : combo;
				if (key == null || kind == "DropDownBox")
					continue;
				if (!values.ContainsKey(key))
					values[key] = kind == "Grid" ? new GridState() : kind == "CheckBox" ? (object)false : "";
				if (bind.Success && kind != "Grid")
					applet.m_Columns[key] = bind.Groups[2].Value;
			}
			Run(applet.InitialLoad);
			Print("view " + file);
			foreach (string key in values.Keys.Cast<string>().Where(k => !(values[k] is GridState)).OrderBy(k => k))
				Print("  " + key + ": " + Paths.Format(values[key]));
		}

		private static void ShowGrids(VisualApplet applet)
		{
			foreach (DictionaryEntry entry in applet.VContext.ControlValues)
			{
				GridState grid = entry.Value as GridState;
				if (grid == null || grid.Data == null)
					continue;
				Print("  grid " + entry.Key + ": " + grid.Data.Count + " rows" + (grid.Data.Count > 0 ? " of " + string.Join(" | ", grid.Data.Table.Columns.Cast<DataColumn>().Select(c => c.ColumnName)) : ""));
				for (int i = 0; i < grid.Data.Count; i++)
					Print("    [" + i + "] " + string.Join(" | ", grid.Data[i].Row.ItemArray.Select(Paths.Format)));
			}
		}

		/// <summary>Lists the active applet's components and grids.</summary>
		private static void Show(VisualApplet applet)
		{
			Print(applet.GetType().Name);
			foreach (KeyValuePair<string, object> item in applet.CompList.Items)
			{
				if (item.Value is IEnumerable)
				{
					Print("  " + item.Key + ": " + ((IEnumerable)item.Value).Cast<object>().Count() + " items");
					continue;
				}
				IEnumerable<string> properties = item.Value.GetType().GetProperties()
					.Where(p => p.DeclaringType != typeof(BusinessObject) && p.GetIndexParameters().Length == 0)
					.Select(p => new { p.Name, Value = p.GetValue(item.Value, null) })
					.Where(p => !(p.Value is IEnumerable) || p.Value is string)
					.Select(p => p.Name + "=" + Paths.Format(p.Value is BusinessObject ? ((BusinessObject)p.Value).PrimaryKey : p.Value));
				Print("  " + item.Key + ": " + string.Join("; ", properties));
			}
			ShowGrids(applet);
		}

		private class HostRequest : SimpleWorkerRequest
		{
			public readonly ManualResetEvent Done = new ManualResetEvent(false);
			private readonly TextWriter m_Writer;

			public HostRequest(string page, string query, TextWriter output) : base(page, query, output)
			{
				m_Writer = output;
				Status = 200;
			}

			public int Status { get; private set; }
			public string Output { get { return m_Writer.ToString(); } }

			public override void SendStatus(int statusCode, string statusDescription)
			{
				Status = statusCode;
				base.SendStatus(statusCode, statusDescription);
			}

			public override void EndOfRequest()
			{
				base.EndOfRequest();
				Done.Set();
			}
		}
	}
}
