// Stand-in for the maker's framework (Welririx.Core): results, the server application
// services and value conversion, as far as the HITS applets call them.
namespace Welririx.Core
{
	using System;
	using System.Reflection;
	using System.Resources;
	using Welririx.Core.AccessControl;

	public enum ResultSeverity { Success, Information, Warning, Error, Fail, Severe }

	public class Result
	{
		private const long m_NODATAFOUND = 100;

		public Result(long code, ResultSeverity severity, string description)
		{
			Code = code;
			Severity = severity;
			Description = description;
		}

		public long Code { get; private set; }
		public ResultSeverity Severity { get; private set; }
		public string Description { get; private set; }

		public static Result Success { get { return new Result(0, ResultSeverity.Success, ""); } }
		public static Result NoDataFound { get { return new Result(m_NODATAFOUND, ResultSeverity.Success, "No data found"); } }

		public bool IsSuccess { get { return Severity < ResultSeverity.Error; } }
		public bool IsNoDataFound { get { return Code == m_NODATAFOUND; } }

		/// <summary>The more severe of the two; at equal severity the right one.</summary>
		public static Result operator +(Result a, Result b)
		{
			if (a == null) return b;
			if (b == null) return a;
			return a.Severity > b.Severity ? a : b;
		}

		public override string ToString()
		{
			return Severity + " " + Code + ": " + Description;
		}
	}

	public static class Converter
	{
		public static int CastToInt(object value)
		{
			if (value == null || value is DBNull || value.ToString() == "")
				return 0;
			return Convert.ToInt32(value);
		}
	}

	/// <summary>Message texts, looked up by ID in the calling applet's assembly.</summary>
	public class LocalStrings
	{
		public Result LoadLocalString(ref string text, object applet, string id)
		{
			Assembly assembly = applet.GetType().Assembly;
			foreach (string name in assembly.GetManifestResourceNames())
			{
				if (!name.EndsWith(".resources"))
					continue;
				using (ResourceSet set = new ResourceSet(assembly.GetManifestResourceStream(name)))
				{
					string found = set.GetString(id);
					if (found != null)
					{
						text = found;
						break;
					}
				}
			}
			return Result.Success;
		}
	}

	public static class ServerApplication
	{
		private static readonly LocalStrings m_Strings = new LocalStrings();

		public static LocalStrings Strings { get { return m_Strings; } }

		public static DateTime GetDateNow()
		{
			return DateTime.Now;
		}

		/// <summary>Creates a component by its class name from the loaded assemblies.</summary>
		public static object NewComponent(string className, object owner, IAccessUserBase user)
		{
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type type = assembly.GetType(className);
				if (type != null)
				{
					object component = Activator.CreateInstance(type);
					Business.BusinessObject businessObject = component as Business.BusinessObject;
					if (businessObject != null)
						businessObject.CurrentUser = user;
					return component;
				}
			}
			return null;
		}
	}
}
