/*
 * Runs each check against a local netDumbster SMTP server. Start points the library's static Host,
 * Port and addresses at that server, and the tests then read what it received. Disposing the
 * server at the end of each using block stops it, and the last test relies on that to reach a port
 * where nothing listens.
 */
using System;
using netDumbster.smtp;
using Xunit;

public class SmtpTests
{
    private static SimpleSmtpServer Start()
    {
        SimpleSmtpServer server = SimpleSmtpServer.Start();
        CatchThatException.Host = "127.0.0.1";
        // The server chooses its own port, so the port is read back from its configuration rather
        // than fixed.
        CatchThatException.Port = server.Configuration.Port;
        CatchThatException.Fromadderss = "app@example.com";
        CatchThatException.Toaddress = "dev@example.com";
        return server;
    }

    [Fact]
    public void NewLogSMTPMailsTheExceptionAsHtml()
    {
        using (SimpleSmtpServer server = Start())
        {
            Assert.Equal(0, CatchThatException.newLogSMTP(Thrown.Caught("disk full", "Drive", "C")));

            SmtpMessage mail = Assert.Single(server.ReceivedEmail);
            Assert.Equal("app@example.com", mail.FromAddress.Address);
            Assert.Equal("dev@example.com", Assert.Single(mail.ToAddresses).Address);
            Assert.Equal("Exception accoured :(", mail.Subject);
            // The exception mail is sent as HTML, which is why the body checks below look for <br
            // /> tags.
            Assert.Contains("Content-Type: text/html", mail.Data);
            SmtpMessagePart body = Assert.Single(mail.MessageParts);
            Assert.Contains("Exception Message:<br /><br />disk full<br /><br />", body.BodyData);
            Assert.Contains("Key:Drive", body.BodyData);
            Assert.Contains("Value:C", body.BodyData);
        }
    }

    [Fact]
    public void InfoAndDebugAreMailedOnlyWhileOn()
    {
        using (SimpleSmtpServer server = Start())
        {
            // Infoon and Debugon are static and may be left true by other tests, so both are
            // cleared before checking that nothing is sent.
            CatchThatException.Infoon = false;
            CatchThatException.Debugon = false;
            CatchThatException.InfoSMTP("started");
            CatchThatException.DebugSMTP("step 1");
            Assert.Equal(0, server.ReceivedEmailCount);

            CatchThatException.Infoon = true;
            CatchThatException.InfoSMTP("started");
            // Info mail carries the bare text as its whole body, unlike the HTML exception mail.
            Assert.Equal("started", Assert.Single(server.ReceivedEmail).MessageParts[0].BodyData);
            // Clearing here makes Assert.Single below count only the debug mail.
            server.ClearReceivedEmail();

            CatchThatException.Debugon = true;
            CatchThatException.DebugSMTP("step 1");
            Assert.Equal("step 1", Assert.Single(server.ReceivedEmail).MessageParts[0].BodyData);
        }
    }

    [Fact]
    public void AMailNotSentReturnsItsErrorNumber()
    {
        using (SimpleSmtpServer server = Start())
        {
            // An unparsable sender address fails before anything reaches the server: -110 is
            // expected, with no mail received.
            CatchThatException.Fromadderss = "not an address";
            Assert.Equal(-110, CatchThatException.newLogSMTP(Thrown.Caught("disk full")));
            Assert.Equal(0, server.ReceivedEmailCount);
        }

        // the server has stopped, and nothing listens on its port: info and debug ignore the failure
        CatchThatException.Fromadderss = "app@example.com";
        // A refused connection is reported as -108, which keeps it apart from the -110 given for a
        // bad address.
        Assert.Equal(-108, CatchThatException.newLogSMTP(Thrown.Caught("disk full")));
        CatchThatException.Infoon = true;
        CatchThatException.Debugon = true;
        // These calls give nothing to check, so the test passes as long as neither of them throws.
        CatchThatException.InfoSMTP("started");
        CatchThatException.DebugSMTP("step 1");
    }
}
