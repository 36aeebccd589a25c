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
			string column = "\"" + m_Path.Replace("\"", "\"\"") + "\"";
			if (m_Operator == ComparisonOperator.IsNull)
				return column + " IS NULL";
			values.Add(m_Value);
			string parameter = "@p" + (values.Count - 1);
			return column + (m_Operator == ComparisonOperator.Like ? " LIKE " : " = ") + parameter;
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
