// A stand-in for the OLE DB classes of System.Data.OleDb and the Microsoft Jet engine behind them, which work on
// Windows only. It hands the real work on to SQLite (the Microsoft.Data.Sqlite package): the database at the
// connection string's "Data Source=" is a SQLite file. Where Jet's SQL has a word that SQLite lacks, it is mapped:
// "@@identity" answers the id of the row just inserted, and the autonumber type COUNTER becomes SQLite's integer key.
// A database error is thrown as an OleDbException, as Jet does. On Windows the real package is used instead.
using System.Data.Common;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace System.Data.OleDb
{
    /// <summary>
    /// A connection to the database file named by "Data Source="; Provider and Ole DB Services are ignored.
    /// </summary>
    public class OleDbConnection : SqliteConnection
    {
        public OleDbConnection(string connectionString)
            : base("Data Source=" + new DbConnectionStringBuilder { ConnectionString = connectionString }["Data Source"])
        {
        }

        public override void Open()
        {
            try
            {
                base.Open();
            }
            catch (SqliteException ex)
            {
                throw new OleDbException(ex);
            }
        }
    }

    /// <summary>
    /// A command in Jet SQL, run by SQLite.
    /// </summary>
    public class OleDbCommand : SqliteCommand
    {
        public override string CommandText
        {
            get { return base.CommandText; }
            set
            {
                string sqlite = Regex.Replace(value, "@@identity", "last_insert_rowid()", RegexOptions.IgnoreCase);
                base.CommandText = Regex.Replace(sqlite, @"\bCOUNTER\b", "INTEGER", RegexOptions.IgnoreCase);
            }
        }

        /// <summary>
        /// ExecuteReader is not wrapped, so its errors come out as SqliteException, where the real
        /// OleDbCommand throws OleDbException.
        /// </summary>
        public override int ExecuteNonQuery()
        {
            try
            {
                return base.ExecuteNonQuery();
            }
            catch (SqliteException ex)
            {
                throw new OleDbException(ex);
            }
        }

        public override object ExecuteScalar()
        {
            try
            {
                return base.ExecuteScalar();
            }
            catch (SqliteException ex)
            {
                throw new OleDbException(ex);
            }
        }
    }

    /// <summary>
    /// A named parameter of an OleDbCommand.
    /// </summary>
    public class OleDbParameter : SqliteParameter
    {
    }

    /// <summary>
    /// The error that the database gave.
    /// </summary>
    public sealed class OleDbException : DbException
    {
        public OleDbException(SqliteException inner)
            : base(inner.Message, inner)
        {
        }
    }
}
