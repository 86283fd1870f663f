using System;
using System.Data;
using System.Data.OleDb;
using System.IO;

/// <summary>
/// The library's one example: logs a caught exception, then its message as info and as debug, through one sink.
/// dotnet run --project example -- SINK SETTING... MESSAGE [KEY=VALUE...]
/// </summary>
public class Program
{
    public static void Main(string[] args)
    {
        CatchThatException.Infoon = true;
        CatchThatException.Debugon = true;

        string sink = args[0];
        // The smtp sink takes four settings (host, port, sender, recipient), so its message is
        // args[5]. The other sinks take one setting, so theirs is args[2].
        int messageIndex = sink == "smtp" ? 5 : 2;
        Exception caught;
        // The exception is thrown and caught so that it has the stack trace, source and target
        // site that the logger writes.
        try
        {
            Exception thrown = new Exception(args[messageIndex]);
            for (int i = messageIndex + 1; i < args.Length; i++)
            {
                // The count of 2 keeps any later '=' in the value: "a=b=c" gives key "a" and value
                // "b=c". An argument without '=' makes pair[1] throw inside the try, and that
                // IndexOutOfRangeException is then what gets logged.
                string[] pair = args[i].Split('=', 2);
                thrown.Data[pair[0]] = pair[1];
            }
            throw thrown;
        }
        catch (Exception ex)
        {
            caught = ex;
        }

        // An unknown sink logs nothing and prints nothing.
        switch (sink)
        {
            case "text":
                CatchThatException.LogPath = args[1];
                Console.WriteLine(CatchThatException.LogErrorTxt(caught));
                CatchThatException.Infotext(args[messageIndex]);
                CatchThatException.Debugtext(args[messageIndex]);
                break;
            case "access":
                CatchThatException.LogAccess = args[1];
                // Tables are created only for a new file; an existing database is used as it is.
                if (!File.Exists(args[1]))
                {
                    CreateTables(args[1]);
                }
                Console.WriteLine(CatchThatException.LogErrorMSAccess(caught));
                CatchThatException.InfoAccess(args[messageIndex]);
                CatchThatException.DebugAccess(args[messageIndex]);
                break;
            case "smtp":
                CatchThatException.Host = args[1];
                CatchThatException.Port = int.Parse(args[2]);
                CatchThatException.Fromadderss = args[3];
                CatchThatException.Toaddress = args[4];
                Console.WriteLine(CatchThatException.newLogSMTP(caught));
                CatchThatException.InfoSMTP(args[messageIndex]);
                CatchThatException.DebugSMTP(args[messageIndex]);
                break;
            case "sql":
                CatchThatException.SqlServer = args[1];
                Console.WriteLine(CatchThatException.LogErrorMSSQL(caught));
                break;
        }
    }

    /// <summary>
    /// Creates the Microsoft Access database at the path, and its tables from access.sql, one statement at a time.
    /// </summary>
    /// <param name="pMDB">path to the microsoft access database</param>
    public static void CreateTables(string pMDB)
    {
        IDbConnection connection = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0; Data Source=" + pMDB);
        if (OperatingSystem.IsWindows())
        {
            // Jet opens only a database that exists: ADOX creates the empty one (the stand-in's SQLite creates it on open)
            dynamic catalog = Activator.CreateInstance(Type.GetTypeFromProgID("ADOX.Catalog"));
            catalog.Create(connection.ConnectionString);
            catalog.ActiveConnection.Close();
        }
        IDbCommand command = new OleDbCommand();
        command.Connection = connection;
        connection.Open();
        try
        {
            // Statements are split at every ';', so access.sql must not have a ';' inside a
            // literal. The empty piece after the last ';' is skipped below.
            foreach (string statement in File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "access.sql")).Split(';'))
            {
                if (statement.Trim().Length > 0)
                {
                    command.CommandText = statement;
                    command.ExecuteNonQuery();
                }
            }
        }
        finally
        {
            // The connection is closed even when a statement fails; the statements run before the
            // failure stay applied.
            connection.Close();
        }
    }
}
