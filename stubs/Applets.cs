// Stand-in for the maker's framework (Welririx.UI.Web): the applets that the host makes by
// class name, with their context, state, components, views, messages and child applets.
namespace Welririx.UI.Web.Events
{
	using Welririx.Core;

	public delegate Result EventDelegate(params object[] args);
}

namespace Welririx.UI.Web
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Web.UI;
	using Welririx.Core;
	using Welririx.Core.AccessControl;
	using Welririx.Core.Business;
	using Welririx.UI.Web.Controls;
	using Welririx.UI.Web.Events;

	public class AppletContext
	{
		public AppletContext(string instanceId, Hashtable session, IAccessUserBase user)
		{
			InstanceId = instanceId;
			Session = session;
			CurrentUser = user;
			ControlValues = new Hashtable();
			SourceID = instanceId;
		}

		public string InstanceId { get; private set; }
		public string SourceID { get; private set; }
		public Hashtable ControlValues { get; private set; }
		public Hashtable Session { get; private set; }
		public IAccessUserBase CurrentUser { get; private set; }
	}

	public class ComponentList
	{
		private readonly List<KeyValuePair<string, object>> m_Items = new List<KeyValuePair<string, object>>();

		public Result Clear()
		{
			m_Items.Clear();
			return Result.Success;
		}

		public void Add(object component, string id)
		{
			m_Items.Add(new KeyValuePair<string, object>(id, component));
		}

		public object GetByID(string id)
		{
			foreach (KeyValuePair<string, object> item in m_Items)
				if (item.Key == id)
					return item.Value;
			return null;
		}

		internal IEnumerable<KeyValuePair<string, object>> Items { get { return m_Items; } }
	}

	public class BusObjPageItem
	{
		public BusObjPageItem(string page, string className, string componentId)
		{
		}
	}

	public class BusObjPageCollection : CollectionBase
	{
		public void Add(BusObjPageItem item)
		{
			List.Add(item);
		}
	}

	public class VisualApplet
	{
		private readonly Hashtable m_State = new Hashtable();
		private readonly ComponentList m_CompList = new ComponentList();

		internal AppletContext m_Context;
		internal VisualApplet m_Parent;
		internal EventDelegate m_Callback;
		internal string m_View;
		internal bool m_ViewPending;
		internal bool m_Closing;
		internal Hashtable m_Binds = new Hashtable();
		internal Hashtable m_SetByApplet = new Hashtable();

		public AppletContext VContext { get { return m_Context; } }
		public AppletContext Context { get { return m_Context; } }
		public IAccessUserBase CurrentUser { get { return m_Context.CurrentUser; } }
		public ComponentList CompList { get { return m_CompList; } }
		public Welririx.UI.Web.Controls.Page Page { get; internal set; }

		protected virtual string PageUrl { get { return ""; } }
		protected string PagePath { get { return ""; } }

		public virtual Result InitView()
		{
			return Result.Success;
		}

		public virtual Result InitView(object objKey)
		{
			return InitView();
		}

		protected internal virtual Result SetDefaultValues()
		{
			return Result.Success;
		}

		protected internal virtual Result InitialLoad()
		{
			return Result.Success;
		}

		protected internal virtual void CleanUpStateSettings()
		{
		}

		/// <summary>Reads a bound path: a component ID, then its property path.</summary>
		internal object ReadPath(string path)
		{
			int dot = path.IndexOf('.');
			object component = CompList.GetByID(dot < 0 ? path : path.Substring(0, dot));
			return dot < 0 || component == null ? component : Paths.Read(component, path.Substring(dot + 1));
		}

		internal void WritePath(string path, string text)
		{
			int dot = path.IndexOf('.');
			Paths.Write(CompList.GetByID(path.Substring(0, dot)), path.Substring(dot + 1), text);
		}

		/// <summary>What the applet hands back to its parent's callback when it closes.</summary>
		internal virtual object[] HandBack()
		{
			return new object[0];
		}

		/// <summary>Runs after the host has opened the applet's view.</summary>
		internal virtual Result ViewOpened()
		{
			return Result.Success;
		}

		public void SaveStateValue(string name, object value)
		{
			m_State[name] = value;
		}

		public object GetStateValue(string name)
		{
			return m_State[name];
		}

		public void ClearStateValue(string name)
		{
			m_State.Remove(name);
		}

		public object NewComponent(string className)
		{
			return NewComponent(className, CurrentUser);
		}

		public object NewComponent(string className, IAccessUserBase user)
		{
			return ServerApplication.NewComponent(className, null, user);
		}

		public Result SetViewPage(string url)
		{
			m_View = url;
			m_ViewPending = true;
			return Result.Success;
		}

		public Result OpenWindow(string url, int width, int height)
		{
			return SetViewPage(url);
		}

		public Result OpenModalWindow(string url, int width, int height, string title)
		{
			return SetViewPage(url);
		}

		public Result CloseView()
		{
			m_Closing = true;
			return Result.Success;
		}

		public Result CloseModalView()
		{
			return CloseView();
		}

		public Result CallChildApplet(string className, EventDelegate callback, params object[] args)
		{
			return Host.StartApplet(className, this, callback, args);
		}

		public bool ValidatePageControls()
		{
			return true;
		}

		public object GetControlValue(string id)
		{
			return m_Context.ControlValues[id];
		}

		public object GetControlValueContaining(string text)
		{
			foreach (DictionaryEntry entry in m_Context.ControlValues)
				if (entry.Key.ToString().Contains(text))
					return entry.Value;
			return null;
		}

		public Result SetControlValue(string id, object value)
		{
			m_Context.ControlValues[id] = value;
			m_SetByApplet[id] = value;
			IValueControl control = FindControl(id) as IValueControl;
			if (control != null)
				control.Value = value;
			return Result.Success;
		}

		public Control FindControl(string id)
		{
			return Page == null ? null : Page.FindControl(id);
		}

		public void UpdateGridStates()
		{
			foreach (object value in m_Context.ControlValues.Values)
			{
				GridState state = value as GridState;
				if (state != null)
					state.Refresh(true);
			}
		}

		public Result OpenMessageBox(string message)
		{
			Host.Print("message: " + message);
			return Result.Success;
		}

		public Result OpenMessageBox(string message, CmdShowMessageBox.MessageBoxButton button, CmdShowMessageBox.MessageBoxButton other)
		{
			return OpenMessageBox(message);
		}

		public Result OpenMessageBox(string message, CmdShowMessageBox.MessageBoxType type, EventDelegate answered, CmdShowMessageBox.MessageBoxButton other)
		{
			Host.Print("message: " + message + " [" + type + "]");
			Host.PendingAnswer = answered;
			return Result.Success;
		}
	}

	public class ChildVisualApplet : VisualApplet
	{
		public virtual Result GetMainBusObjPageCollection(out BusObjPageCollection BusObjColl)
		{
			BusObjColl = new BusObjPageCollection();
			return Result.Success;
		}
	}

	public class InfoViewerApplet : VisualApplet
	{
		private ArrayList m_Keys = new ArrayList();
		private string m_ComponentId;

		internal ArrayList Keys { get { return m_Keys; } }
		internal object CurrentKey { get; private set; }

		/// <summary>Keeps the keys the viewer was opened with and answers the first.</summary>
		protected object UnwrapArray(object objKey)
		{
			m_Keys = objKey is ICollection ? new ArrayList((ICollection)objKey) : new ArrayList { objKey };
			return m_Keys.Count > 0 ? m_Keys[0] : null;
		}

		protected Result InitInfoViewer(object objKey, string componentId)
		{
			m_ComponentId = componentId;
			CurrentKey = objKey;
			return Result.Success;
		}

		public virtual Result InfoNextButtonClicked(object val, bool windowClosed)
		{
			return LoadKey(val);
		}

		public virtual Result InfoPreviousButtonClicked(object val, bool windowClosed)
		{
			return LoadKey(val);
		}

		private Result LoadKey(object val)
		{
			BusinessObject component = CompList.GetByID(m_ComponentId) as BusinessObject;
			if (val == null || component == null)
				return Result.Success;
			CurrentKey = val;
			component.PrimaryKey = val;
			return component.LoadByKey();
		}
	}
}
