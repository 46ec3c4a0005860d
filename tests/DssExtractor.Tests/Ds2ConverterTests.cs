/*
 * Runs Ds2Converter's Main in-process through reflection, so its conversions go through the stub
 * DPMControlClass, which copies bytes after a signature check. The shared log beside the test host
 * is deleted before each test; xUnit builds a new instance, and so a new temporary folder, for
 * every test.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;

public class Ds2ConverterTests : IDisposable
{
    readonly string dir = Path.Combine(Path.GetTempPath(), "ds2-" + Guid.NewGuid().ToString("N"));
    readonly string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Ds2Convert.log");

    public Ds2ConverterTests()
    {
        Directory.CreateDirectory(dir);
        File.Delete(log);
    }

    public void Dispose() => Directory.Delete(dir, true);

    /// <summary>
    /// Main is non-public and static; the argument array is wrapped in an object array so it
    /// arrives as Main's single string[] parameter.
    /// </summary>
    static void RunConverter(params string[] args) =>
        Assembly.Load("Ds2Converter").GetType("Ds2Converter.Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { args });

    string MakeDs2(string name, byte first = 0x03)
    {
        string path = Path.Combine(dir, name);
        // Seven bytes whose first four match the stub's DS2 signature when first is 0x03; the stub
        // copies them all, hence the 7-byte destination.
        File.WriteAllBytes(path, new byte[] { first, (byte)'d', (byte)'s', (byte)'2', 1, 2, 3 });
        return path;
    }

    [Fact]
    public void ConvertsDs2FileDeletesSourceAndLogsBesideProgram()
    {
        string source = MakeDs2("job.ds2");
        string destination = Path.Combine(dir, "job.mp3");
        RunConverter(source, destination);
        Assert.Equal(7, new FileInfo(destination).Length);
        Assert.False(File.Exists(source));
        Assert.Contains(source + " converted to " + destination, File.ReadAllText(log));
    }

    [Fact]
    public void RefusalsAreLoggedAndKeepTheSource()
    {
        string source = MakeDs2("taken.ds2");
        string destination = Path.Combine(dir, "taken.mp3");
        File.WriteAllText(destination, "old");
        // The destination already exists, so the converter must refuse, keep both the source and
        // the old content.
        RunConverter(source, destination);
        Assert.Contains("Destination file - " + destination + " already exists", File.ReadAllText(log));
        Assert.True(File.Exists(source));
        Assert.Equal("old", File.ReadAllText(destination));

        // A first byte of 'x' fails the stub's signature check, which throws, and the converter
        // logs the exception.
        string notDs2 = MakeDs2("plain.ds2", (byte)'x');
        RunConverter(notDs2, Path.Combine(dir, "plain.mp3"));
        Assert.Contains("Exception converting " + notDs2, File.ReadAllText(log));
        Assert.True(File.Exists(notDs2));

        // With no arguments the log line shows an empty file name between the dashes.
        RunConverter();
        Assert.Contains("Can not convert -  - file is inuse", File.ReadAllText(log));
    }
}
