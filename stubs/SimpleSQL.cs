// Replacement for the SimpleSQL database asset (SimpleSQL): the members the game's scripts call,
// handing on to SQLite through SQLitePCLRaw. The database file lives in the data folder.
using System;
using System.Collections.Generic;
using System.IO;
using SQLitePCL;
using UnityEngine;

namespace SimpleSQL
{
	public class SimpleDataRow
	{
		readonly Dictionary<string, object> values = new Dictionary<string, object> ();

		public object this [string column] { get { return values [column]; } }

		internal void Set (string column, object value)
		{
			values.TryAdd (column, value);
		}
	}

	public class SimpleDataTable
	{
		public List<SimpleDataRow> rows = new List<SimpleDataRow> ();
	}

	/// <summary>
	/// Any statement goes through either call; '?' is bound by position. INTEGER comes back as int,
	/// REAL as double, TEXT as string and NULL as null. A failing statement throws.
	/// </summary>
	public class SimpleSQLManager : MonoBehaviour
	{
		static readonly Dictionary<string, sqlite3> connections = new Dictionary<string, sqlite3> ();

		const string DatabaseFile = "game.db";

		static SimpleSQLManager ()
		{
			Batteries_V2.Init ();
		}

		public void Execute (string sql, params object[] args)
		{
			QueryGeneric (sql, args);
		}

		public SimpleDataTable QueryGeneric (string sql, params object[] args)
		{
			sqlite3 db = Open (Path.Combine (Application.persistentDataPath, DatabaseFile));
			sqlite3_stmt stmt;
			Check (raw.sqlite3_prepare_v2 (db, sql, out stmt), db);
			using (stmt) {
				for (int i = 0; i < args.Length; i++)
					Bind (stmt, i + 1, args [i], db);
				SimpleDataTable table = new SimpleDataTable ();
				int rc;
				while ((rc = raw.sqlite3_step (stmt)) == raw.SQLITE_ROW) {
					SimpleDataRow row = new SimpleDataRow ();
					for (int c = 0; c < raw.sqlite3_column_count (stmt); c++)
						row.Set (raw.sqlite3_column_name (stmt, c).utf8_to_string (), Column (stmt, c));
					table.rows.Add (row);
				}
				if (rc != raw.SQLITE_DONE)
					Check (rc, db);
				return table;
			}
		}

		/// <summary>One connection per database file, kept open while the program runs.</summary>
		static sqlite3 Open (string file)
		{
			sqlite3 db;
			if (!connections.TryGetValue (file, out db)) {
				Check (raw.sqlite3_open (file, out db), db);
				// The game's SQL writes string literals in double quotes, as older SQLite builds took.
				int enabled;
				raw.sqlite3_db_config (db, raw.SQLITE_DBCONFIG_DQS_DML, 1, out enabled);
				// Each statement commits on its own, several a second: written through, not synced.
				Check (raw.sqlite3_exec (db, "PRAGMA synchronous=OFF"), db);
				connections [file] = db;
			}
			return db;
		}

		static void Bind (sqlite3_stmt stmt, int index, object value, sqlite3 db)
		{
			int rc;
			switch (value) {
			case null:
				rc = raw.sqlite3_bind_null (stmt, index);
				break;
			case int i:
				rc = raw.sqlite3_bind_int (stmt, index, i);
				break;
			case long l:
				rc = raw.sqlite3_bind_int64 (stmt, index, l);
				break;
			case float f:
				rc = raw.sqlite3_bind_double (stmt, index, f);
				break;
			case double d:
				rc = raw.sqlite3_bind_double (stmt, index, d);
				break;
			default:
				rc = raw.sqlite3_bind_text (stmt, index, Convert.ToString (value, System.Globalization.CultureInfo.InvariantCulture));
				break;
			}
			Check (rc, db);
		}

		static object Column (sqlite3_stmt stmt, int c)
		{
			switch (raw.sqlite3_column_type (stmt, c)) {
			case raw.SQLITE_INTEGER:
				return (int)raw.sqlite3_column_int64 (stmt, c);
			case raw.SQLITE_FLOAT:
				return raw.sqlite3_column_double (stmt, c);
			case raw.SQLITE_NULL:
				return null;
			default:
				return raw.sqlite3_column_text (stmt, c).utf8_to_string ();
			}
		}

		static void Check (int rc, sqlite3 db)
		{
			if (rc != raw.SQLITE_OK)
				throw new Exception ("SQLite error " + rc + ": " + raw.sqlite3_errmsg (db).utf8_to_string ());
		}
	}
}
