/*
 * Reads back the files SimpleLog_sdk writes: the hourly log, its Run.txt companion, the numbered
 * logs under D:\tto_log, and the day folders DeleteLog prunes. Each entry carries a new GUID so a
 * match cannot come from an earlier run.
 */
using System;
using System.IO;
using Xunit;

// Expected paths are built with the same string concatenation SimpleLog_sdk uses,
// so on Linux the "\\" separators are part of the file names, as they are in the code.
public class SimpleLogTests
{
    /// <summary>
    /// Uses the current hour, so a write and its read must fall in the same hour; at 14:00 the
    /// suffix "Run.txt" gives the date followed by 14Run.txt.
    /// </summary>
    internal static string HourFile(string suffix) =>
        AppDomain.CurrentDomain.BaseDirectory + "Log" + "\\" + DateTime.Now.ToString("yyyyMMdd") + "\\" + DateTime.Now.ToString("yyyyMMddHH") + suffix;

    [Fact]
    public void HourlyLogAppendsMarkedLines()
    {
        string id = Guid.NewGuid().ToString();
        SimpleLog_sdk.CommunicateLog("sent " + id);
        SimpleLog_sdk.ExceptionLog("failed " + id);

        string log = File.ReadAllText(HourFile(".txt"));
        Assert.Contains("：Communicate -->sent " + id, log);
        Assert.Contains("：Exception -->failed " + id, log);
    }

    [Fact]
    public void RunTimeLogGoesToTheRunFile()
    {
        string id = Guid.NewGuid().ToString();
        SimpleLog_sdk.RunTimeLog("print", "took " + id);

        Assert.Contains("：print -->took " + id, File.ReadAllText(HourFile("Run.txt")));
        // Run times must not also reach the plain hourly log; a missing file counts as empty.
        Assert.DoesNotContain(id, File.Exists(HourFile(".txt")) ? File.ReadAllText(HourFile(".txt")) : "");
    }

    [Fact]
    public void TestLogAppendsAndRotatesPastTenMegabytes()
    {
        string folder = @"D:\" + "tto_log";
        for (int i = 1; i <= 10; i++) File.Delete(folder + "\\" + i + ".txt");

        SimpleLog_sdk.TestLog("one", "A:");
        SimpleLog_sdk.TestLog("two", "B:");
        // Prefix and text are appended with nothing between them or between calls.
        Assert.Equal("A:oneB:two", File.ReadAllText(folder + "\\1.txt"));

        // One byte past 10 MiB (10,485,761 bytes) makes the next call move 1.txt to 2.txt and
        // start a new 1.txt.
        using (FileStream fs = File.OpenWrite(folder + "\\1.txt")) fs.SetLength(10 * 1024 * 1024 + 1);
        SimpleLog_sdk.TestLog("fresh");

        Assert.Equal(10 * 1024 * 1024 + 1, new FileInfo(folder + "\\2.txt").Length);
        Assert.Equal("fresh", File.ReadAllText(folder + "\\1.txt"));
        File.Delete(folder + "\\2.txt");
    }

    [Fact]
    public void DeleteLogRemovesDayFoldersOlderThanTheLimit()
    {
        string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log");
        string old = Path.Combine(log, "20000101");
        string limit = Path.Combine(log, DateTime.Now.AddDays(-30).ToString("yyyyMMdd"));
        string past = Path.Combine(log, DateTime.Now.AddDays(-31).ToString("yyyyMMdd"));
        string today = Path.Combine(log, DateTime.Now.ToString("yyyyMMdd"));
        foreach (string dir in new[] { old, limit, past, today }) Directory.CreateDirectory(dir);

        // A folder exactly 30 days old stays with today's; one 31 days old or older is removed.
        SimpleLog_sdk.DeleteLog(30);

        Assert.False(Directory.Exists(old));
        Assert.False(Directory.Exists(past));
        Assert.True(Directory.Exists(limit));
        Assert.True(Directory.Exists(today));
    }
}
