/*
 * Supplies the shared pieces that the service-request components are built on: code-table
 * references, small key-only objects, a generic loaded-item collection, and the Db helper that
 * converts values to and from columns. Db sets the storage rules that the other classes depend on.
 * Dates are stored as invariant yyyy-MM-dd HH:mm:ss text, with DateTime.MinValue stored as NULL.
 * Zero keys are stored as NULL. NULL columns read back as an empty string, 0 or MinValue. Reads go
 * through Db.Read, which runs a query and passes each row to a callback. Writes go through
 * Db.Execute, which turns a SqliteException into an error Result.
 */
namespace Welririx.HITS.CustomerService
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Data;
	using System.Globalization;
	using Mono.Data.Sqlite;
	using Welririx.Core;
	using Welririx.Core.AccessControl;
	using Welririx.Core.Business;

	/// <summary>A reference to a row of a code table, by its code.</summary>
	public class CodeValue : BusinessObject
	{
		private string m_Code = "";
		/// <summary>
		/// The setter turns null into an empty string, so Code is never null when it is written to
		/// a column or a snapshot.
		/// </summary>
		public string Code { get { return m_Code; } set { m_Code = value ?? ""; } }
		public override object PrimaryKey { get { return Code; } set { Code = Convert.ToString(value); } }
	}

	public class InspectionType : CodeValue
	{
		public string Description { get; set; }

		public Result Load()
		{
			// ExecuteScalar gives null when no row matches. A matching row whose Description is
			// NULL gives DBNull, which counts as found here, and Convert.ToString turns it into an
			// empty string.
			object description = GetProvider().CreateCommand("SELECT Description FROM InspectionType WHERE Code = @p0", Code).ExecuteScalar();
			if (description == null)
				return Result.NoDataFound;
			Description = Convert.ToString(description);
			return Result.Success;
		}
	}

	public class SoftwareChange : BusinessObject
	{
		private int m_Key;
		public override object PrimaryKey { get { return m_Key; } set { m_Key = Converter.CastToInt(value); } }
	}

	public class ReleaseNote : BusinessObject
	{
		public int ReleaseNoteKey { get; set; }
		public string Note { get; set; }
		public override object PrimaryKey { get { return ReleaseNoteKey; } set { ReleaseNoteKey = Converter.CastToInt(value); } }
	}

	/// <summary>Conversions between the components' values and their columns.</summary>
	internal static class Db
	{
		private const string m_DATEFORMAT = "yyyy-MM-dd HH:mm:ss";

		public static object Date(DateTime value)
		{
			// MinValue marks an unset date and is stored as NULL. Any other value is written with
			// whole seconds only, so fractions of a second are lost on a round trip through
			// ReadDate.
			return value == DateTime.MinValue ? (object)DBNull.Value : value.ToString(m_DATEFORMAT, CultureInfo.InvariantCulture);
		}

		/// <summary>A key of 0 is stored as NULL.</summary>
		public static object Key(int value)
		{
			return value == 0 ? (object)DBNull.Value : value;
		}

		public static DateTime ReadDate(IDataRecord record, int i)
		{
			// A non-NULL column must hold text in exactly this format, or ParseExact throws a
			// FormatException.
			return record.IsDBNull(i) ? DateTime.MinValue : DateTime.ParseExact(record.GetString(i), m_DATEFORMAT, CultureInfo.InvariantCulture);
		}

		public static string Text(IDataRecord record, int i)
		{
			return record.IsDBNull(i) ? "" : Convert.ToString(record.GetValue(i), CultureInfo.InvariantCulture);
		}

		public static int Int(IDataRecord record, int i)
		{
			// NULL reads as 0, which mirrors Key: Key writes 0 as NULL.
			return record.IsDBNull(i) ? 0 : Convert.ToInt32(record.GetValue(i));
		}

		public static Employee Employee(IDataRecord record, int id, int name)
		{
			Employee employee = new Employee { EmployeeID = Text(record, id), Name = Text(record, name) };
			// The department column must sit right after the name column, so callers pass only the
			// name index. HITSServiceRequest passes 22 and 24, which reads departments from 23 and
			// 25.
			employee.Department.Code = Text(record, name + 1);
			return employee;
		}

		/// <summary>Runs a query and hands each row to read; answers the number of rows.</summary>
		public static int Read(BusinessObject owner, string sql, Action<IDataRecord> read, params object[] values)
		{
			int rows = 0;
			using (IDataReader reader = owner.GetProvider().CreateCommand(sql, values).ExecuteReader())
			{
				// rows counts the rows handed to read, so LoadByKey can tell no match (0) from a
				// match. The using block disposes the reader even if read throws.
				for (; reader.Read(); rows++)
					read(reader);
			}
			return rows;
		}

		public static Result Execute(SqliteCommand command)
		{
			try
			{
				command.ExecuteNonQuery();
				return Result.Success;
			}
			catch (SqliteException e)
			{
				// Only SqliteException is caught; it becomes an error Result with code 1 and the
				// exception's message. Any other exception propagates.
				return new Result(1, ResultSeverity.Error, e.Message);
			}
		}

		public static int LastKey(BusinessObject component)
		{
			// last_insert_rowid reports the latest insert on the connection, so this must run
			// right after the INSERT on the same provider to get that row's key.
			return Convert.ToInt32(component.GetProvider().CreateCommand("SELECT last_insert_rowid()").ExecuteScalar());
		}
	}

	/// <summary>The items a collection component loaded.</summary>
	public class ComponentCollection<T> : BusinessObject, IEnumerable
	{
		/// <summary>
		/// Derived collections append to this list in their Load methods. The enumerator walks it
		/// in load order.
		/// </summary>
		protected readonly List<T> m_Items = new List<T>();

		public Result Clear()
		{
			m_Items.Clear();
			return Result.Success;
		}

		public IEnumerator GetEnumerator()
		{
			return m_Items.GetEnumerator();
		}
	}
}
