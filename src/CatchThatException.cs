using System;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.IO;
using System.Net;
using System.Net.Mail;

/// <summary>
/// Static logger that sends exceptions, info and debug text to a text file, an Access database, a
/// SQL Server procedure or email. All settings are static, so one configuration is shared by every
/// caller in the process and must be set before logging.
/// </summary>
public class CatchThatException
{
    #region global fields

    #region get set methods

    /// <summary>
    /// Debug output stays off until this is set to true.
    /// </summary>
    private static bool debugon = false;

    public static bool Debugon
    {
        get { return debugon; }
        set { debugon = value; }
    }

    /// <summary>
    /// Info output stays off until this is set to true.
    /// </summary>
    private static bool infoon = false;

    public static bool Infoon
    {
        get { return infoon; }
        set { infoon = value; }
    }

    private static string host;

    public static string Host
    {
        get { return host; }
        set { host = value; }
    }

    private static string fromaddress;

    public static string Fromadderss
    {
        get { return fromaddress; }
        set { fromaddress = value; }
    }

    private static string toaddress;

    public static string Toaddress
    {
        get { return toaddress; }
        set { toaddress = value; }
    }

    /// <summary>
    /// Must be a positive value before any email is sent.
    /// </summary>
    private static int port;

    public static int Port
    {
        get { return port; }
        set { port = value; }
    }

    private static string username;

    public static string Username
    {
        get { return username; }
        set { username = value; }
    }

    private static string password;

    public static string Password
    {
        get { return password; }
        set { password = value; }
    }

    /// <summary>
    /// This holds a complete SQL Server connection string, not only a server name, because it is
    /// passed straight to SqlConnection.
    /// </summary>
    private static string sqlServer;

    public static string SqlServer
    {
        get { return sqlServer; }
        set { sqlServer = value; }
    }

    /// <summary>
    /// Path to the Access database file, used as the Data Source by every Access insert.
    /// </summary>
    private static string logAccess;

    public static string LogAccess
    {
        get { return logAccess; }
        set { logAccess = value; }
    }

    private static string logSMTP;

    public static string LogSMTP
    {
        get { return logSMTP; }
        set { logSMTP = value; }
    }

    /// <summary>
    /// One file shared by LogErrorTxt, Infotext and Debugtext.
    /// </summary>
    private static string logpath;

    public static string LogPath
    {
        get { return logpath; }
        set { logpath = value; }
    }
    #endregion
    #endregion global fields

    #region general methods

    /// <summary>
    /// Logs the exception to a Plain text file.
    /// </summary>
    /// <param name="exSend">Exception object to be logged.</param>
    /// <returns>
    /// 0 - You will get number zero as return if no error found.
    /// -100 - if path specified for the log not found  (log dirtectory does not exist )
    /// -101 - if drive specified for the log not found
    /// -102 - if file specified for the log not found  (log file does not exist )
    /// -103 - if the end of file is reached
    /// -104 - if there is a general IO exception
    /// -124 - if access to the log file is denied
    /// </returns>
    public static int LogErrorTxt(System.Exception exSend)
    {
        // ExceptionString runs outside the try. An exception it throws, for example from a null
        // StackTrace or TargetSite on an exception that was never thrown, reaches the caller
        // instead of a return code.
        string strError = ExceptionString(exSend, 0); //for plain text, 
        // DirectoryNotFound, DriveNotFound, FileNotFound and EndOfStream exceptions all derive
        // from IOException, so they must be caught before it. -104 covers every other IO failure.
        try
        {
            // AppendAllText creates the file when it is missing, but not its folder; a missing
            // folder gives -100.
            System.IO.File.AppendAllText(LogPath, strError); //log the error data

            return 0; //if no exception return zero value
        }
        catch (DirectoryNotFoundException dnfenc)
        {
            return -100;
        }
        catch (DriveNotFoundException dnfenc)
        {
            return -101;
        }
        catch (FileNotFoundException dnfenc)
        {
            return -102;
        }
        catch (EndOfStreamException dnfenc)
        {
            return -103;
        }
        catch (IOException dnfenc)
        {
            return -104;
        }
        catch (UnauthorizedAccessException unauthexc)
        {
            return -124;
        }
    }

    /// <summary>
    /// Logs the exception to an Microsoft Access database 
    /// </summary>
    /// <param name="exSend">Exception object to be logged.</param>
    /// <returns>
    /// 
    /// 0 - You will get number zero as return if no error found.
    ///  -111 to -117 - various errors access to the access database.
    /// </returns>
    public static int LogErrorMSAccess(System.Exception exSend)
    {
        string helpLinkHelper = "";
        if (exSend.HelpLink == null)
        {
            helpLinkHelper = "No help link available";
        }
        else
        {
            helpLinkHelper = exSend.HelpLink.ToString();
        }

        string innerExceptionHelper = "";
        if (exSend.InnerException == null)
        {
            innerExceptionHelper = "No InnerException available";
        }
        else
        {
            innerExceptionHelper = exSend.InnerException.ToString();
        }

        // OleDbException derives from DbException and ArgumentOutOfRangeException from
        // ArgumentException, so each must stay ahead of its base type's catch.
        try
        {
            // exSend must have been thrown, since StackTrace, Source and TargetSite are
            // dereferenced without a null check. The date is stored as text in the current
            // culture's format.
            var ex_ID = newlogAccess(System.DateTime.Now.ToString(), exSend.Message.ToString(),
                exSend.StackTrace.ToString(), exSend.Source.ToString(), helpLinkHelper, innerExceptionHelper,
                exSend.TargetSite.ToString(), LogAccess);

            // Data rows are written only for a positive id, each over its own connection. A
            // failure part-way through leaves the Log row and the earlier data rows in place.
            if (exSend.Data != null && ex_ID > 0)
            {
                foreach (System.Collections.DictionaryEntry de in exSend.Data)
                {
                    // Each Data value must be non-null, since ToString is called on it.
                    InsertExceptionData(ex_ID, de.Key.ToString(), de.Value.ToString()); //save the exception data
                }
            }


            return 0; //if no exception return zero value
        }
        catch (OleDbException oleDbEx)
        {
            return -111;
        }
        catch (DbException dbexc)
        {
            return -112;
        }
        catch (ArgumentOutOfRangeException argoutofranec)
        {
            return -113;
        }
        catch (InvalidDataException invdatexc)
        {
            return -114;
        }
        catch (ArgumentException argexc)
        {
            return -115;
        }
        catch (InvalidOperationException invopex)
        {
            return -116;
        }
        catch (OutOfMemoryException outmexc)
        {
            return -117;
        }
    }
    /// <summary>
    /// Logs to an Microsoft Access database the exception data of the exception.
    /// </summary>
    /// <param name="ex_ID">The id of the exception you are logging the data for.</param>
    /// <param name="data_Key">The key of the exception data</param>
    /// <param name="data_Value">the value of the exception data</param>
    /// <returns>
    /// The number of rows affected
    /// </returns>
    public static int InsertExceptionData(
        int ex_ID, System.String data_Key, System.String data_Value)
    {
        string pMDB = LogAccess;
        string DBProvider = "Provider=Microsoft.Jet.OLEDB.4.0; Ole DB Services=-4; Data Source=" + pMDB;
        System.Data.IDbConnection connection = new System.Data.OleDb.OleDbConnection(DBProvider);
        string sqlCommand =
            "INSERT INTO [ExceptionData] ([Ex_ID], [Data_Key], [Data_Value]) VALUES (@Ex_ID, @Data_Key, @Data_Value)";
        System.Data.IDbCommand command = new System.Data.OleDb.OleDbCommand();
        command.CommandText = sqlCommand;
        command.Connection = connection;

        // The OLE DB provider binds parameters by position, not by name, so the Add calls must
        // follow the order of the placeholders in the INSERT.
        System.Data.IDataParameter param_Ex_ID = new System.Data.OleDb.OleDbParameter();
        param_Ex_ID.ParameterName = "@Ex_ID";
        param_Ex_ID.Value = ex_ID;
        param_Ex_ID.DbType = System.Data.DbType.Int32;
        command.Parameters.Add(param_Ex_ID);

        System.Data.IDataParameter param_Data_Key = new System.Data.OleDb.OleDbParameter();
        param_Data_Key.ParameterName = "@Data_Key";
        param_Data_Key.Value = data_Key;
        param_Data_Key.DbType = System.Data.DbType.String;
        command.Parameters.Add(param_Data_Key);

        System.Data.IDataParameter param_Data_Value = new System.Data.OleDb.OleDbParameter();
        param_Data_Value.ParameterName = "@Data_Value";
        param_Data_Value.Value = data_Value;
        param_Data_Value.DbType = System.Data.DbType.String;
        command.Parameters.Add(param_Data_Value);

        // Open connection, execute update and close.
        int result = 0;
        // Open is outside the try. If it fails there is nothing to close, and the exception goes
        // to the caller.
        connection.Open();
        try
        {
            result = command.ExecuteNonQuery();
        }
        finally
        {
            connection.Close();
        }

        return result;
    }

    #endregion general methods

    #region SMTP log methods

    /// <summary>
    /// Logs the exception to an email
    /// </summary>
    /// <param name="exSend">Exception object to be logged.</param>
    /// <returns>
    /// 0 - means the email was sent without error.
    /// -105 - means there is an error in sending the email, 
    ///	-106 - is where there is one or more recipient is not correct
    ///	-107 - is where there is a recipient that not correct
    ///	-108 - is a general smmtp error, 
    ///	-109 - is a cryptographic error, 
    ///	-110 - is an argument error, or a malformed address
    /// </returns>
    public static int newLogSMTP(System.Exception exSend)
    {
        int returnInt = 0;
        // Format 1 makes ExceptionString turn each \r\n\r\n into <br /><br /> for the HTML mail
        // body.
        string emailHTML = ExceptionString(exSend, 1); //for html, second parameter is the format

        // SmtpFailedRecipientsException derives from SmtpFailedRecipientException, which derives
        // from SmtpException. These catches must stay most derived first, or the compiler rejects
        // the later ones as unreachable.
        try
        {
            sendEmail(emailHTML);
        }
        catch (System.Net.Sockets.SocketException Sockexc)
        {
            returnInt = -105;
        }
        catch (System.Net.Mail.SmtpFailedRecipientsException smtpfex)
        {
            returnInt = -106;
        }
        catch (System.Net.Mail.SmtpFailedRecipientException smtpex)
        {
            returnInt = -107;
        }
        catch (System.Net.Mail.SmtpException smtpexcep)
        {
            returnInt = -108;
        }
        catch (System.Security.Cryptography.CryptographicException secc)
        {
            returnInt = -109;
        }
        catch (System.ArgumentException arge)
        {
            returnInt = -110;
        }
        catch (System.FormatException forme)
        {
            returnInt = -110;
        }

        // Only the first matching catch runs, so the code reflects the most derived exception
        // type.
        return returnInt;
    }
    #endregion SMTP log methods

    #region SMTP private methods

    /// <summary>
    /// Sends an email with the exception log also in the email
    /// </summary>
    /// <param name="emailTxt">the html text of the email.</param>
    protected static void sendEmail(String emailTxt)
    {
        try
        {
            MailMessage mailSend = new MailMessage();
            SmtpClient SmtpMail = new SmtpClient(host);

            // MailAddress throws an ArgumentException for a null or empty address and a
            // FormatException for a malformed one. newLogSMTP maps both to -110.
            mailSend.From = new MailAddress(Fromadderss);
            mailSend.To.Add(Toaddress);

            mailSend.Subject = "Exception accoured :(";

            // The body goes only in an HTML alternate view, so whatever text is passed is rendered
            // as HTML.
            AlternateView htmlBody = AlternateView.CreateAlternateViewFromString(emailTxt, null, "text/html");

            mailSend.AlternateViews.Add(htmlBody); // Attach the html email

            mailSend.Priority = MailPriority.High; // Set the email priority

            // SmtpClient.Port throws ArgumentOutOfRangeException for zero or less, so the default
            // port of 0 makes newLogSMTP return -110.
            SmtpMail.Port = port;
            SmtpMail.Credentials = new NetworkCredential(Username, Password);
            SmtpMail.Send(mailSend);
            SmtpMail.Dispose();
        }
        catch (Exception)
        {
            // A bare throw keeps the original exception type and stack, which the typed catches in
            // newLogSMTP depend on.
            throw;
        }
    }

    #endregion SMTP private methods

    #region SQL log methods

    /// <summary>
    /// Logs the exception through the spr_Log_NewLog stored procedure. Returns 0 on success, or
    /// -118 access denied, -119 IO error, -120 database error, -123 missing DLL, -124 network
    /// information error, -125 invalid operation.
    /// </summary>
    public static int LogErrorMSSQL(System.Exception exSend)
    {
        try
        {
            SqlConnection mysqlConnection = new SqlConnection(sqlServer);

            SqlCommand sqlcmd = new SqlCommand();

            // Open is inside the try, so a failed connection comes back as -120, because
            // SqlException derives from DbException.
            mysqlConnection.Open();

            sqlcmd.Connection = mysqlConnection;

            sqlcmd.CommandType = CommandType.StoredProcedure;

            sqlcmd.CommandText = "spr_Log_NewLog";

            // SqlClient binds stored procedure parameters by name, so their order does not matter,
            // but every name must match the procedure's parameter list.
            sqlcmd.Parameters.AddWithValue("@Log_Date", System.DateTime.Now);

            sqlcmd.Parameters.AddWithValue("@Log_Message", exSend.Message.ToString());

            sqlcmd.Parameters.AddWithValue("@Log_ExceptionSource", exSend.Source.ToString());

            sqlcmd.Parameters.AddWithValue("@Log_StackTrace", exSend.StackTrace.ToString());

            // A null HelpLink or InnerException is sent as "none", so the procedure never receives
            // a null for these two.
            if (exSend.HelpLink == null)
            {
                sqlcmd.Parameters.AddWithValue("@Log_HelpLink", "none");
            }
            else
            {
                sqlcmd.Parameters.AddWithValue("@Log_HelpLink", exSend.HelpLink.ToString());
            }


            if (exSend.InnerException == null)
            {
                sqlcmd.Parameters.AddWithValue("@Log_InnerException", "none");
            }
            else
            {
                sqlcmd.Parameters.AddWithValue("@Log_InnerException", exSend.InnerException.ToString());
            }

            sqlcmd.Parameters.AddWithValue("@Log_TargetSite", exSend.TargetSite.ToString());

            sqlcmd.ExecuteNonQuery();

            mysqlConnection.Dispose();

            mysqlConnection.Close();

            return 0; //if no exception return zero value
        }
        catch (UnauthorizedAccessException unauthexc)
        {
            return -118;
        }
        catch (IOException iotextIOExc)
        {
            return -119;
        }
        catch (DbException dbexc)
        {
            return -120;
        }
        catch (System.DllNotFoundException dllex)
        {
            return -123;
        }
        catch (System.Net.NetworkInformation.NetworkInformationException NetInfoex)
        {
            return -124;
        }
        catch (InvalidOperationException invex)
        {
            return -125;
        }
    }
    #endregion SQL methods

    #region MS Access log methods

    /// <summary>
    /// Creates  a new entry in an Microsoft Access database
    /// </summary>
    /// <param name="dateLog">date of the exception</param>
    /// <param name="exceptionMessage"></param>
    /// <param name="stackTrace">the stackk track of the exception</param>
    /// <param name="exceptionSource">the source of the exception</param>
    /// <param name="helpLink">help link</param>
    /// <param name="innerException">inner exception</param>
    /// <param name="targetSite">target site</param>
    /// <param name="pMDB">path to the microsoft access database</param>
    /// <returns>the id of the new entry</returns>
    protected static int newlogAccess(String dateLog, System.String exceptionMessage,
        System.String stackTrace,
        System.String exceptionSource, System.String helpLink, System.String innerException,
        System.String targetSite, System.String pMDB)
    {
        // Each call builds and opens its own connection from pMDB, and nothing is kept between
        // calls.
        string DBProvider = "Provider=Microsoft.Jet.OLEDB.4.0; Ole DB Services=-4; Data Source=" + pMDB;
        System.Data.IDbConnection connection = new System.Data.OleDb.OleDbConnection(DBProvider);
        string sqlCommand =
            "INSERT INTO [Log] ([DateLog], [ExceptionMessage], [StackTrace], [ExceptionSource], [HelpLink], [InnerException], [TargetSite]) VALUES (@DateLog, @ExceptionMessage, @StackTrace, @ExceptionSource, @HelpLink, @InnerException, @TargetSite)";
        System.Data.IDbCommand command = new System.Data.OleDb.OleDbCommand();
        command.CommandText = sqlCommand;
        command.Connection = connection;

        // Parameters are bound by position, so these seven Add calls must keep the same order as
        // the column list in the INSERT above.
        System.Data.IDataParameter param_DateLog = new System.Data.OleDb.OleDbParameter();
        param_DateLog.ParameterName = "@DateLog";
        param_DateLog.Value = dateLog;
        param_DateLog.DbType = System.Data.DbType.String;
        command.Parameters.Add(param_DateLog);

        System.Data.IDataParameter param_ExceptionMessage = new System.Data.OleDb.OleDbParameter();
        param_ExceptionMessage.ParameterName = "@ExceptionMessage";
        param_ExceptionMessage.Value = exceptionMessage;
        param_ExceptionMessage.DbType = System.Data.DbType.String;
        command.Parameters.Add(param_ExceptionMessage);

        System.Data.IDataParameter param_StackTrace = new System.Data.OleDb.OleDbParameter();
        param_StackTrace.ParameterName = "@StackTrace";
        param_StackTrace.Value = stackTrace;
        param_StackTrace.DbType = System.Data.DbType.String;
        command.Parameters.Add(param_StackTrace);

        System.Data.IDataParameter param_ExceptionSource = new System.Data.OleDb.OleDbParameter();
        param_ExceptionSource.ParameterName = "@ExceptionSource";
        param_ExceptionSource.Value = exceptionSource;
        param_ExceptionSource.DbType = System.Data.DbType.String;
        command.Parameters.Add(param_ExceptionSource);

        System.Data.IDataParameter param_HelpLink = new System.Data.OleDb.OleDbParameter();
        param_HelpLink.ParameterName = "@HelpLink";
        param_HelpLink.Value = helpLink;
        param_HelpLink.DbType = System.Data.DbType.String;
        command.Parameters.Add(param_HelpLink);

        System.Data.IDataParameter param_InnerException = new System.Data.OleDb.OleDbParameter();
        param_InnerException.ParameterName = "@InnerException";
        param_InnerException.Value = innerException;
        param_InnerException.DbType = System.Data.DbType.String;
        command.Parameters.Add(param_InnerException);

        System.Data.IDataParameter param_TargetSite = new System.Data.OleDb.OleDbParameter();
        param_TargetSite.ParameterName = "@TargetSite";
        param_TargetSite.Value = targetSite;
        param_TargetSite.DbType = System.Data.DbType.String;
        command.Parameters.Add(param_TargetSite);

        // Open connection, execute update and close.
        int exceptionId = -1;
        // Open is outside the try, so a failed open throws to the caller and no id is returned.
        connection.Open();
        try
        {
            command.ExecuteNonQuery();

            // Jet keeps @@identity per connection, so this has to run on the same open connection
            // right after the INSERT. Once the finally closes it, the id of the new Log row can no
            // longer be read.
            command.CommandText = "select @@identity";
            // The scalar is parsed as the new row's id. If it does not parse, a FormatException
            // leaves this method after the Log row has already been written.
            exceptionId = int.Parse(command.ExecuteScalar().ToString());
        }
        finally
        {
            connection.Close();
        }

        return exceptionId;
    }
    #endregion  Ms Access log methods

    #region General private methods

    /// <summary>
    /// Return a string of the exception that is composed from the exceptio.
    /// </summary>
    /// <param name="exSend">exeption to be used in the string creation</param>
    /// <param name="stringType">the string type that you want, it is zero for plain text
    /// and one for html text</param>
    /// <returns>the new string composed</returns>
    protected static string ExceptionString(System.Exception exSend, int stringType = 0)
    {
        // Every section ends in \r\n\r\n so the HTML conversion at the end can turn each break
        // into <br /><br />.
        string strError = "";
        strError += "Exception accoured at:\r\n\r\n";
        // The time is taken when this text is built, not when the exception was thrown.
        strError += System.DateTime.Now.ToString() + "\r\n\r\n";
        strError += "====================================\r\n\r\n";
        strError += "Exception Message:\r\n\r\n";
        strError += exSend.Message.ToString() + "\r\n\r\n";
        strError += "====================================\r\n\r\n";
        strError += "Exception Source\r\n\r\n";
        strError += exSend.Source.ToString() + "\r\n\r\n";
        strError += "====================================\r\n\r\n";
        strError += "Exception Stack Trace\r\n\r\n";
        strError += exSend.StackTrace.ToString() + "\r\n\r\n";
        strError += "====================================\r\n\r\n";
        strError += "Help Link\r\n\r\n";

        if (exSend.HelpLink == null)
        {
            strError += "No help link available\r\n\r\n";
        }
        else
        {
            strError += exSend.HelpLink.ToString() + "\r\n\r\n";
        }

        strError += "====================================\r\n\r\n";
        strError += "InnerException\r\n\r\n";

        if (exSend.InnerException == null)
        {
            strError += "No InnerException available\r\n\r\n";
        }
        else
        {
            strError += exSend.InnerException.ToString() + "\r\n\r\n";
        }

        strError += "====================================\r\n\r\n";
        strError += "Target Site\r\n\r\n";
        strError += exSend.TargetSite.ToString() + "\r\n\r\n";
        strError += "====================================\r\n\r\n";


        strError += "====================================\r\n\r\n";

        // Each Data entry adds a Key/Value pair. An empty Data adds only the heading.
        if (exSend.Data != null)
        {
            strError += "\r\n\r\n Exception data \r\n\r\n ================================ ";

            foreach (System.Collections.DictionaryEntry de in exSend.Data)
            {
                strError += "\r\n\r\n Key:" + de.Key + " " + "\r\n\r\n Value:" + de.Value;
            }
        }


        // Any stringType other than 1, including the default 0, returns the plain text form.
        if (stringType == 1)
        {
            // For example "Help Link\r\n\r\nNo help link available\r\n\r\n" becomes "Help Link<br
            // /><br />No help link available<br /><br />". A single \r\n is left unchanged.
            strError = strError.Replace("\r\n\r\n", "<br /><br />");
        }

        return strError;
    }
    #endregion General private methods

    #region Information logging methods

    /// <summary>
    /// Logs information to a text file.
    /// </summary>
    /// <param name="info">The information you want to log.</param>
    /// 
    public static void Infotext(string info)
    {
        if (Infoon)
        {
            Writetotextfile(info, "Info");
        }
    }

    /// <summary>
    /// Logs Information to an Microsoft Access database.
    /// </summary>
    /// <param name="info">The information you want to log.</param>
    /// 
    public static void InfoAccess(string info)
    {
        if (Infoon)
        {
            // Any failure is swallowed, so info logging never throws to the caller and never
            // reports a failure.
            try
            {
                InsertInfo(info, System.DateTime.Now.ToString());
            }
            catch (Exception e)
            {
            }
        }
    }

    /// <summary>
    /// Logs the information by emailing it.
    /// </summary>
    /// <param name="info">The information you want to log</param>
    public static void InfoSMTP(string info)
    {
        if (Infoon)
        {
            // Send failures are swallowed, so the caller never learns whether the mail went out.
            try
            {
                sendEmail(info);
            }
            catch (Exception e)
            {
            }
        }
    }
    #endregion Information logging methods

    #region Debug methods
    /// <summary>
    /// Logs to a text file what ever is send to it. It is used for debugging purpose.
    /// </summary>
    /// <param name="debug">The debug information you want to save.</param>
    public static void Debugtext(string debug)
    {
        if (Debugon)
        {
            Writetotextfile(debug, "debug");
        }
    }


    /// <summary>
    /// Logs the debug information to an Microsoft Access database.
    /// </summary>
    /// <param name="debug">The debug information you want to log</param>
    public static void DebugAccess(string debug)
    {
        if (Debugon)
        {
            // Any failure is swallowed, so debug logging never throws to the caller.
            try
            {
                InsertDebug(debug, System.DateTime.Now.ToString());
            }
            catch (Exception e)
            {
            }
        }
    }

    /// <summary>
    /// Emails debug infromtion.
    /// </summary>
    /// <param name="debug">The debug information you want to log.</param>
    public static void DebugSMTP(string debug)
    {
        if (Debugon)
        {
            // Send failures are swallowed, so the caller never learns whether the mail went out.
            try
            {
                sendEmail(debug);
            }
            catch (Exception e)
            {
            }
        }
    }
    #endregion Debug methods

    #region Private Methods

    /// <summary>
    /// Writes information and others to a text file.
    /// </summary>
    /// <param name="str">The text you want to wite to the text file.</param>
    /// <param name="type">The type of text file (info,debug to be later written in the file).</param>
    private static void Writetotextfile(string str, string type)
    {
        try
        {
            // Opened in append mode, creating the file if it does not exist.
            StreamWriter sw = new StreamWriter(LogPath, true);
            sw.WriteLine();

            sw.WriteLine();

            // The comparison is case-sensitive. Only "Info" and "debug" add a heading, and any
            // other type writes the entry without one.
            if (type == "Info")
            {
                sw.WriteLine("info at");
            }
            else if (type == "debug")
            {
                sw.WriteLine("debug at");
            }

            sw.WriteLine("============================");
            sw.WriteLine(System.DateTime.Now.ToString());
            sw.WriteLine("============================");
            sw.WriteLine(str);
            sw.WriteLine("============================");
            sw.Close();
        }
        catch (Exception e)
        {
        }
    }
    #endregion


    #region Information access methods

    /// <summary>
    /// Insert information text and date time to a Microsof Access database.
    /// </summary>
    /// <param name="info_Text">The information to background insert.</param>
    /// <param name="info_Datetime">The information of the date and time fo the info text.</param>
    /// <returns></returns>
    public static int InsertInfo(
        System.String info_Text, System.String info_Datetime)
    {
        string pMDB = LogAccess;
        string DBProvider = "Provider=Microsoft.Jet.OLEDB.4.0; Ole DB Services=-4; Data Source=" + pMDB;
        System.Data.IDbConnection connection = new System.Data.OleDb.OleDbConnection(DBProvider);
        string sqlCommand = "INSERT INTO [Info] ([Info_Text], [Info_Datetime]) VALUES (@Info_Text, @Info_Datetime)";
        System.Data.IDbCommand command = new System.Data.OleDb.OleDbCommand();
        command.CommandText = sqlCommand;
        command.Connection = connection;

        System.Data.IDataParameter param_Info_Text = new System.Data.OleDb.OleDbParameter();
        param_Info_Text.ParameterName = "@Info_Text";
        param_Info_Text.Value = info_Text;
        param_Info_Text.DbType = System.Data.DbType.String;
        command.Parameters.Add(param_Info_Text);

        System.Data.IDataParameter param_Info_Datetime = new System.Data.OleDb.OleDbParameter();
        param_Info_Datetime.ParameterName = "@Info_Datetime";
        param_Info_Datetime.Value = info_Datetime;
        // The value is a string but typed DbType.DateTime, so it must convert to a date.
        // InsertDebug sends its date as a String instead.
        param_Info_Datetime.DbType = System.Data.DbType.DateTime;
        command.Parameters.Add(param_Info_Datetime);

        // Open connection, execute update and close.
        int result = 0;
        connection.Open();
        try
        {
            result = command.ExecuteNonQuery();
        }
        finally
        {
            connection.Close();
        }

        return result;
    }

    /// <summary>
    /// Inserts debug text asnc datetime in a microsoft access database
    /// </summary>
    /// <param name="debug_Text">debug text</param>
    /// <param name="debug_Datetime">datetime of the debug</param>
    /// <returns></returns>
    public static int InsertDebug(
  System.String debug_Text, System.String debug_Datetime)
    {
        string pMDB = LogAccess;
        string DBProvider = "Provider=Microsoft.Jet.OLEDB.4.0; Ole DB Services=-4; Data Source=" + pMDB;
        System.Data.IDbConnection connection = new System.Data.OleDb.OleDbConnection(DBProvider);
        string sqlCommand =
          "INSERT INTO [Debug] ([Debug_Text], [Debug_Datetime]) VALUES (@Debug_Text, @Debug_Datetime)";
        System.Data.IDbCommand command = new System.Data.OleDb.OleDbCommand();
        command.CommandText = sqlCommand;
        command.Connection = connection;

        System.Data.IDataParameter param_Debug_Text = new System.Data.OleDb.OleDbParameter();
        param_Debug_Text.ParameterName =
      "@Debug_Text";
        param_Debug_Text.Value = debug_Text;
        param_Debug_Text.DbType =
     System.Data.DbType.String;
        command.Parameters.Add(param_Debug_Text);

        System.Data.IDataParameter param_Debug_Datetime = new System.Data.OleDb.OleDbParameter();
        param_Debug_Datetime.ParameterName =
 "@Debug_Datetime";
        param_Debug_Datetime.Value =
        debug_Datetime;
        param_Debug_Datetime.DbType =
     System.Data.DbType.String;
        command.Parameters.Add(param_Debug_Datetime);

        // Open connection, execute update and close.
        int result = 0;
        connection.Open();
        try
        {
            result = command.ExecuteNonQuery();
        }
        finally
        {
            connection.Close();
        }

        return result;
    }
    #endregion
}
