// A stand-in for Microsoft SQL Server, which can't be had here. It listens on 127.0.0.1 and speaks just enough TDS
// (Microsoft's MS-TDS protocol) for System.Data.SqlClient 4.9.1: pre-login without encryption, login, RPC calls. It
// runs no SQL: it keeps each stored procedure call it receives, with each parameter's decoded value (datetime and
// nvarchar), prints it, and answers that it is done. The real server runs src/sqlserver.sql instead.
//   dotnet run --project stubs/SqlServer -- PORT
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

/// <summary>
/// A stored procedure call as the stand-in received it.
/// </summary>
public class SqlCall
{
    public string Procedure;
    public Dictionary<string, object> Parameters = new Dictionary<string, object>();

    public override string ToString()
    {
        StringBuilder text = new StringBuilder(Procedure);
        foreach (KeyValuePair<string, object> parameter in Parameters)
        {
            text.Append("\n  " + parameter.Key + " = " + (parameter.Value ?? "NULL"));
        }
        return text.ToString();
    }
}

/// <summary>
/// The stand-in server: started on a port (0 for a free one), it serves every connection until it is stopped.
/// </summary>
public class SqlServerStandIn
{
    private static readonly byte[] preLoginReply =
    {
        0x00, 0x00, 0x0B, 0x00, 0x06, 0x01, 0x00, 0x11, 0x00, 0x01, 0xFF,
        0x10, 0x00, 0x07, 0xD0, 0x00, 0x00, 0x02
    };

    private static readonly byte[] loginReply =
    {
        0xE3, 0x08, 0x00, 0x07, 0x05, 0x09, 0x04, 0xD0, 0x00, 0x34, 0x00,
        0xAD, 0x0A, 0x00, 0x01, 0x74, 0x00, 0x00, 0x04, 0x00, 0x10, 0x00, 0x00, 0x00,
        0xFD, 0x00, 0x00, 0x00, 0x00, 0, 0, 0, 0, 0, 0, 0, 0
    };

    private static readonly byte[] doneProcReply = { 0xFE, 0x00, 0x00, 0x00, 0x00, 0, 0, 0, 0, 0, 0, 0, 0 };

    private readonly TcpListener listener;
    private readonly List<SqlCall> calls = new List<SqlCall>();

    public SqlServerStandIn(int port)
    {
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        new Thread(Accept) { IsBackground = true }.Start();
    }

    public int Port
    {
        get { return ((IPEndPoint)listener.LocalEndpoint).Port; }
    }

    /// <summary>
    /// The calls received so far, oldest first.
    /// </summary>
    public List<SqlCall> Calls
    {
        get { lock (calls) { return new List<SqlCall>(calls); } }
    }

    public void Stop()
    {
        listener.Stop();
    }

    public static void Main(string[] args)
    {
        SqlServerStandIn server = new SqlServerStandIn(int.Parse(args[0]));
        Console.WriteLine("SQL Server stand-in listening on 127.0.0.1," + server.Port);
        Thread.Sleep(Timeout.Infinite);
    }

    private void Accept()
    {
        try
        {
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }
        catch (SocketException)
        {
            // stopped
        }
    }

    private void Serve(TcpClient client)
    {
        using (client)
        {
            NetworkStream stream = client.GetStream();
            try
            {
                byte type;
                byte[] message;
                while ((message = ReadMessage(stream, out type)) != null)
                {
                    // Other message types get no answer at all.
                    if (type == 0x12)
                    {
                        Reply(stream, preLoginReply);
                    }
                    else if (type == 0x10)
                    {
                        // Any user and password is accepted here, where SQL Server checks them.
                        Reply(stream, loginReply);
                    }
                    else if (type == 0x03)
                    {
                        // A parameter of a type ReadCall does not read throws IOException, and
                        // Serve then closes the connection, where a real server would accept it.
                        SqlCall call = ReadCall(new BinaryReader(new MemoryStream(message), Encoding.Unicode));
                        lock (calls)
                        {
                            calls.Add(call);
                        }
                        Console.WriteLine(call);
                        Reply(stream, doneProcReply);
                    }
                }
            }
            catch (IOException)
            {
                // the client went away
            }
        }
    }

    /// <summary>
    /// Reads one message, joining its packets; null at the end of the stream.
    /// </summary>
    private static byte[] ReadMessage(Stream stream, out byte type)
    {
        MemoryStream message = new MemoryStream();
        byte[] header = new byte[8];
        type = 0;
        do
        {
            if (stream.ReadAtLeast(header, 8, false) < 8)
            {
                return null;
            }
            type = header[0];
            byte[] body = new byte[(header[2] << 8 | header[3]) - 8];
            stream.ReadExactly(body);
            message.Write(body);
        }
        while ((header[1] & 0x01) == 0);
        return message.ToArray();
    }

    private static void Reply(Stream stream, byte[] body)
    {
        int length = body.Length + 8;
        stream.Write(new byte[] { 0x04, 0x01, (byte)(length >> 8), (byte)length, 0, 0, 1, 0 });
        stream.Write(body);
    }

    /// <summary>
    /// Decodes an RPC request: the procedure's name, then each parameter's name and value.
    /// </summary>
    private static SqlCall ReadCall(BinaryReader reader)
    {
        reader.BaseStream.Position = reader.ReadInt32(); // ALL_HEADERS
        SqlCall call = new SqlCall();
        call.Procedure = new string(reader.ReadChars(reader.ReadUInt16()));
        reader.ReadUInt16(); // option flags
        while (reader.BaseStream.Position < reader.BaseStream.Length)
        {
            string name = new string(reader.ReadChars(reader.ReadByte()));
            reader.ReadByte(); // status
            byte type = reader.ReadByte();
            if (type == 0x6F)
            {
                reader.ReadByte(); // max length
                call.Parameters[name] = reader.ReadByte() == 0 ? null : (object)new DateTime(1900, 1, 1)
                    .AddDays(reader.ReadInt32()).AddTicks(reader.ReadUInt32() * TimeSpan.TicksPerSecond / 300);
            }
            else if (type == 0xE7)
            {
                ushort maxLength = reader.ReadUInt16();
                reader.ReadBytes(5); // collation
                call.Parameters[name] = maxLength == 0xFFFF ? ReadPlp(reader) : ReadShortString(reader);
            }
            else
            {
                throw new IOException("The stand-in does not read parameters of TDS type " + type);
            }
        }
        return call;
    }

    private static string ReadShortString(BinaryReader reader)
    {
        ushort length = reader.ReadUInt16();
        return length == 0xFFFF ? null : Encoding.Unicode.GetString(reader.ReadBytes(length));
    }

    private static string ReadPlp(BinaryReader reader)
    {
        if (reader.ReadUInt64() == ulong.MaxValue)
        {
            return null;
        }
        MemoryStream text = new MemoryStream();
        for (int chunk = reader.ReadInt32(); chunk != 0; chunk = reader.ReadInt32())
        {
            text.Write(reader.ReadBytes(chunk));
        }
        return Encoding.Unicode.GetString(text.ToArray());
    }
}
