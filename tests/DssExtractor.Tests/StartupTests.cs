using System.IO;
using Xunit;
using static AppHarness;

public class StartupTests
{
    [Fact]
    public void FileWaitingInHoldingFolderIsTransportedAtStart()
    {
        using (AppHarness app = new AppHarness())
        {
            app.WriteConfig();
            Directory.CreateDirectory(app.Root + "Dest/OlympusA");
            MakeFile(app.Root + "DownloadTmp/Olympus/FolderA/job1.dss");
            app.Start();
            PumpUntil(() => SystemLog.Contains("jobs transported"));
            Assert.True(File.Exists(app.Root + "Dest/OlympusA/job1.dss"));
            Assert.False(File.Exists(app.Root + "DownloadTmp/Olympus/FolderA/job1.dss"));
            Assert.Contains("job1.dss transported to " + app.Root + "Dest/OlympusA/", SystemLog);
        }
    }
}
