// Stand-in for the event-tracking collector server (eventtracking.logcollector.example), which can't be had here.
// Usage: LogCollector PORT [FOLDER]. Listens on http://127.0.0.1:PORT/, saves the body of each
// POST /api/collecteFileLogEncryption as a file in FOLDER (default "received") and answers 200; anything else gets 404.
using System;
using System.IO;
using System.Net;
using System.Text;

string folder = Path.GetFullPath(args.Length > 1 ? args[1] : "received");
Directory.CreateDirectory(folder);
HttpListener listener = new HttpListener();
listener.Prefixes.Add("http://127.0.0.1:" + args[0] + "/");
listener.Start();
Console.WriteLine("listening on http://127.0.0.1:" + args[0] + "/, saving to " + folder);

for (int count = 1; ; count++)
{
    HttpListenerContext context = listener.GetContext();
    byte[] answer = Encoding.UTF8.GetBytes("{\"code\":0}");
    if (context.Request.HttpMethod == "POST" && context.Request.Url.AbsolutePath == "/api/collecteFileLogEncryption")
    {
        string file = Path.Combine(folder, DateTime.Now.ToString("yyyyMMddHHmmssfff") + "-" + count + ".json");
        using (FileStream fs = File.Create(file)) context.Request.InputStream.CopyTo(fs);
        Console.WriteLine("received " + new FileInfo(file).Length + " bytes, saved to " + file);
    }
    else
    {
        context.Response.StatusCode = 404;
        answer = Encoding.UTF8.GetBytes("{\"code\":404}");
    }
    context.Response.OutputStream.Write(answer, 0, answer.Length);
    context.Response.Close();
}
