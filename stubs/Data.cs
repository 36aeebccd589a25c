// Stand-in for the maker's framework (Welririx.Core.Data): the where-operatives of a search,
// turned into SQL with parameters.
namespace Welririx.Core.Data
{
	using System.Collections;
	using System.Collections.Generic;

	public enum ComparisonOperator { Like, Equals, EqualToLiterally, IsNull }

	public enum Concatinator { And, Or, NestStart }

	public abstract class DBOperative
	{
		internal abstract string ToSql(List<object> values);

		/// <summary>A view column named by its path, quoted for SQL.</summary>
		internal static string Column(string path)
		{
			return "\"" + path.Replace("\"", "\"\"") + "\"";
		}

		/// <summary>Adds the value to the command's values and names its parameter.</summary>
		internal static string Parameter(List<object> values, object value)
		{
			values.Add(value);
			return "@p" + (values.Count - 1);
		}
	}

	public class DBOperativeCollection : CollectionBase
	{
		public void Add(DBOperative operative)
		{
			List.Add(operative);
		}

		/// <summary>The items as SQL joined by the given word.</summary>
		internal string ToSql(string join, List<object> values)
		{
			List<string> parts = new List<string>();
			foreach (DBOperative operative in List)
				parts.Add(operative.ToSql(values));
			return string.Join(" " + join + " ", parts.ToArray());
		}
	}

	public class IDOperativeByCommonID : DBOperative
	{
		private readonly string m_Path;
		private readonly ComparisonOperator m_Operator;
		private readonly object m_Value;

		public IDOperativeByCommonID(string module, string path, ComparisonOperator op, object value)
		{
			m_Path = path;
			m_Operator = op;
			m_Value = value;
		}

		internal override string ToSql(List<object> values)
		{
			string column = Column(m_Path);
			if (m_Operator == ComparisonOperator.IsNull)
				return column + " IS NULL";
			return column + (m_Operator == ComparisonOperator.Like ? " LIKE " : " = ") + Parameter(values, m_Value);
		}
	}

	public class IDOpNestCollection : DBOperative
	{
		private readonly DBOperativeCollection m_Items;
		private readonly Concatinator m_Concatinator;

		public IDOpNestCollection(DBOperativeCollection items, Concatinator concatinator, Concatinator nest)
		{
			m_Items = items;
			m_Concatinator = concatinator;
		}

		internal override string ToSql(List<object> values)
		{
			return "(" + m_Items.ToSql(m_Concatinator == Concatinator.Or ? "OR" : "AND", values) + ")";
		}
	}
}
