/*
 * Checks the Access sink against a new database file in each test. NewDatabase points the static
 * CatchThatException.LogAccess at a fresh temporary folder and can build the tables through
 * Program.CreateTables. The library calls then write rows, and Rows reads them back over its own
 * connection as pipe-joined strings. Because LogAccess is static, NewDatabase must run before any
 * logging call in a test.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.IO;
using Xunit;

public class AccessTests
{
    private static void NewDatabase(bool withTables)
    {
        // A new folder each time means every test starts from an empty database, so the ids
        // asserted below begin at 1.
        CatchThatException.LogAccess = Path.Combine(Thrown.NewFolder(), "log.mdb");
        if (withTables)
        {
            Program.CreateTables(CatchThatException.LogAccess);
        }
    }

    /// <summary>
    /// Each row becomes its column values joined by "|", so ID 2 with message "disk full" reads as
    /// "2|disk full".
    /// </summary>
    private static List<string> Rows(string sql)
    {
        List<string> rows = new List<string>();
        IDbConnection connection = new OleDbConnection("Data Source=" + CatchThatException.LogAccess);
        IDbCommand command = new OleDbCommand();
        command.CommandText = sql;
        command.Connection = connection;
        connection.Open();
        try
        {
            using (IDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    object[] values = new object[reader.FieldCount];
                    reader.GetValues(values);
                    rows.Add(string.Join("|", values));
                }
            }
        }
        finally
        {
            // Closing in finally releases the file even when the query or the reader throws.
            connection.Close();
        }
        return rows;
    }

    [Fact]
    public void LogErrorMSAccessAddsALogRowAndItsDataRows()
    {
        NewDatabase(true);

        Assert.Equal(0, CatchThatException.LogErrorMSAccess(Thrown.Caught("first")));
        Assert.Equal(0, CatchThatException.LogErrorMSAccess(Thrown.Caught("disk full", "Drive", "C", "Path", "/data")));

        // Only the second exception carries Data, with two entries, so ExceptionData gets two
        // rows, both with Ex_ID 2.
        Assert.Equal(new[] { "1|first", "2|disk full" }, Rows("SELECT [ID], [ExceptionMessage] FROM [Log]"));
        Assert.Equal(new[] { "2|Drive|C", "2|Path|/data" }, Rows("SELECT [Ex_ID], [Data_Key], [Data_Value] FROM [ExceptionData]"));
    }

    [Fact]
    public void LogErrorMSAccessWithoutTheTablesReturns111()
    {
        NewDatabase(false);

        // With no CreateTables call the file has no Log table, and the failure is expected back as
        // -111 rather than thrown.
        Assert.Equal(-111, CatchThatException.LogErrorMSAccess(Thrown.Caught("disk full")));
    }

    [Fact]
    public void InfoAndDebugRowsAreAddedOnlyWhileOn()
    {
        NewDatabase(true);
        // The flags are static and earlier tests may have left them true, so both are cleared
        // first.
        CatchThatException.Infoon = false;
        CatchThatException.Debugon = false;
        CatchThatException.InfoAccess("started");
        CatchThatException.DebugAccess("step 1");
        Assert.Empty(Rows("SELECT [Info_Text] FROM [Info]"));

        CatchThatException.Infoon = true;
        CatchThatException.InfoAccess("started");
        Assert.Equal(new[] { "started" }, Rows("SELECT [Info_Text] FROM [Info]"));
        // Turning on info alone must not let debug rows through.
        Assert.Empty(Rows("SELECT [Debug_Text] FROM [Debug]"));

        CatchThatException.Debugon = true;
        CatchThatException.DebugAccess("step 1");
        Assert.Equal(new[] { "step 1" }, Rows("SELECT [Debug_Text] FROM [Debug]"));
    }
}
