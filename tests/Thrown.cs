using System;
using System.IO;
using Xunit;

// The library's settings are static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// What the tests log: an exception that was thrown and caught, as an application has it, and a fresh folder.
/// </summary>
public static class Thrown
{
    public static Exception Caught(string message, params string[] keysAndValues)
    {
        // Throwing sets StackTrace, Source and TargetSite, which the tests compare.
        try
        {
            Exception thrown = new InvalidOperationException(message);
            // Keys and values come in pairs. With an odd count the last key has no value, and the
            // IndexOutOfRangeException thrown here is returned instead.
            for (int i = 0; i < keysAndValues.Length; i += 2)
            {
                thrown.Data[keysAndValues[i]] = keysAndValues[i + 1];
            }
            throw thrown;
        }
        catch (Exception ex)
        {
            return ex;
        }
    }

    public static string NewFolder()
    {
        // Each call makes a new, uniquely named folder under the temp directory.
        return Directory.CreateTempSubdirectory("catchthatexception").FullName;
    }
}
