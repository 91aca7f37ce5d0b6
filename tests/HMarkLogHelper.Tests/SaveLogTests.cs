/*
 * Runs Struct.SaveLog against a real HTTP collector. The constructor starts LogCollector.dll on a
 * free loopback port with a fresh temporary folder, waits for its first output line and points the
 * static Struct.url at it. Dispose kills the collector and deletes that folder. Each test checks
 * SaveLog's return code, what the collector saved and what is left in today's errorLogs folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using HMarkLogHelper;
using Xunit;

// SaveLog through the LogCreateUtility stand-in, uploading to the collector stand-in started on a free loopback port.
// One class, since the tests set the static Struct.url.
public class SaveLogTests : IDisposable
{
    readonly string received = Path.Combine(Path.GetTempPath(), "received-" + Guid.NewGuid());
    /// <summary>
    /// Today's folder under errorLogs, named with a two-digit year; it is removed before each test
    /// so its file count covers only that test's SaveLog call.
    /// </summary>
    readonly string errorLogs = AppDomain.CurrentDomain.BaseDirectory + @"errorLogs\" + DateTime.Now.ToString("yyMMdd");
    readonly Process collector;

    public SaveLogTests()
    {
        if (Directory.Exists(errorLogs)) Directory.Delete(errorLogs, true);
        int port = FreePort();
        collector = Process.Start(new ProcessStartInfo("dotnet", "LogCollector.dll " + port + " \"" + received + "\"")
        {
            WorkingDirectory = AppContext.BaseDirectory,
            RedirectStandardOutput = true,
        });
        // Reading the first output line blocks until the collector is listening, so no upload is
        // sent before it can be received.
        Assert.StartsWith("listening", collector.StandardOutput.ReadLine());
        Struct.url = "http://127.0.0.1:" + port + "/api/collecteFileLogEncryption";
    }

    public void Dispose()
    {
        collector.Kill();
        collector.WaitForExit();
        Directory.Delete(received, true);
    }

    static int FreePort()
    {
        // Port 0 lets the system pick an unused port; stopping the listener frees it for the
        // collector to bind.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    [Fact]
    public void SavesAndUploadsTheRecord()
    {
        Struct.MyStruct.user_info.user_name = "tester";
        Struct.MyStruct.device_info.sn = "W20-0001";
        MessageItem item = new MessageItem { step = "1" };
        item.edit_model_data.@event = "print";
        item.edit_model_data.page_name = "EditPage";
        Struct.MyStruct.message.Add(item);
        string json = JsonSerializer.Serialize(Struct.MyStruct);

        Assert.Equal(0, Struct.SaveLog(json));

        string body = File.ReadAllText(Assert.Single(Directory.GetFiles(received)));
        // The collector stores the request body unchanged, so the upload must match the serialized
        // record exactly.
        Assert.Equal(json, body);
        Assert.Contains("\"es_index_type\":\"pc\"", body);
        Assert.Contains("\"app_name\":\"HMark_PC\"", body);
        Assert.Contains("\"event\":\"print\"", body);
        Assert.Empty(Directory.GetFiles(errorLogs));
        string log = File.ReadAllText(SimpleLogTests.HourFile(".txt"));
        Assert.Contains("：Communicate -->LogCreateProcess接口调用接口0，参数1：logs；参数2：" + errorLogs, log);
        Assert.Contains("：Communicate -->UploadLogs接口调用接口0，参数1：" + errorLogs, log);
    }

    [Fact]
    public void UploadFailureReturnsMinusOne()
    {
        // Nothing listens on a port that was just freed, so the upload fails.
        Struct.url = "http://127.0.0.1:" + FreePort() + "/api/collecteFileLogEncryption";

        Assert.Equal(-1, Struct.SaveLog("{\"code\":1}"));
        Assert.Single(Directory.GetFiles(errorLogs));
    }

    [Fact]
    public void EmptyRecordIsNotWritten()
    {
        Assert.Equal(-2, Struct.SaveLog(""));
        Assert.Empty(Directory.GetFiles(errorLogs));
        Assert.Empty(Directory.GetFiles(received));
    }
}
