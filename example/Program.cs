using System;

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
        int message = 2;
        Exception caught;
        try
        {
            Exception thrown = new Exception(args[message]);
            for (int i = message + 1; i < args.Length; i++)
            {
                string[] pair = args[i].Split('=', 2);
                thrown.Data[pair[0]] = pair[1];
            }
            throw thrown;
        }
        catch (Exception ex)
        {
            caught = ex;
        }

        switch (sink)
        {
            case "text":
                CatchThatException.LogPath = args[1];
                Console.WriteLine(CatchThatException.LogErrorTxt(caught));
                CatchThatException.Infotext(args[message]);
                CatchThatException.Debugtext(args[message]);
                break;
        }
    }
}
