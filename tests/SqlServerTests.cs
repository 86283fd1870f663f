/*
 * Runs LogErrorMSSQL against a SqlServerStandIn, which records each stored procedure call with its
 * decoded parameters, and then against a port known to be closed. The recorded calls are read only
 * after Stop, once both logging calls have returned.
 */
using System;
using System.Net;
using System.Net.Sockets;
using Xunit;

public class SqlServerTests
{
    [Fact]
    public void LogErrorMSSQLCallsTheStoredProcedure()
    {
        // Port 0 lets the operating system pick a free port, which is read back through
        // server.Port.
        SqlServerStandIn server = new SqlServerStandIn(0);
        CatchThatException.SqlServer = "Data Source=127.0.0.1," + server.Port + ";User ID=sa;Password=x";
        Exception plain = Thrown.Caught("disk full");
        Exception wrapped;
        try
        {
            // A 5000-character inner message makes a long inner exception text, and the test
            // expects it to arrive whole in @Log_InnerException.
            throw new Exception("wrapped", Thrown.Caught(new string('x', 5000)));
        }
        catch (Exception ex)
        {
            ex.HelpLink = "https://example.com/help";
            wrapped = ex;
        }
        // A second of slack on each side absorbs clock granularity and the 1/300-second steps in
        // which the server decodes datetime values.
        DateTime before = DateTime.Now.AddSeconds(-1);

        Assert.Equal(0, CatchThatException.LogErrorMSSQL(plain));
        Assert.Equal(0, CatchThatException.LogErrorMSSQL(wrapped));
        server.Stop();

        Assert.Equal(2, server.Calls.Count);
        SqlCall call = server.Calls[0];
        Assert.Equal("spr_Log_NewLog", call.Procedure);
        Assert.InRange((DateTime)call.Parameters["@Log_Date"], before, DateTime.Now.AddSeconds(1));
        Assert.Equal("disk full", call.Parameters["@Log_Message"]);
        Assert.Equal(plain.Source, call.Parameters["@Log_ExceptionSource"]);
        Assert.Equal(plain.StackTrace, call.Parameters["@Log_StackTrace"]);
        Assert.Equal(plain.TargetSite.ToString(), call.Parameters["@Log_TargetSite"]);
        // A plain exception has neither a help link nor an inner exception, and the procedure gets
        // "none" for each.
        Assert.Equal("none", call.Parameters["@Log_HelpLink"]);
        Assert.Equal("none", call.Parameters["@Log_InnerException"]);

        call = server.Calls[1];
        Assert.Equal("https://example.com/help", call.Parameters["@Log_HelpLink"]);
        Assert.Equal(wrapped.InnerException.ToString(), call.Parameters["@Log_InnerException"]);
    }

    [Fact]
    public void LogErrorMSSQLWithNoServerReturns120()
    {
        // Binding port 0 and then releasing it yields a port with nothing listening, and Connect
        // Timeout=2 keeps the failing connect short.
        TcpListener free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        int port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        CatchThatException.SqlServer = "Data Source=127.0.0.1," + port + ";User ID=sa;Password=x;Connect Timeout=2";

        Assert.Equal(-120, CatchThatException.LogErrorMSSQL(Thrown.Caught("disk full")));
    }
}
