// HMarkLogHelper as a caller uses it: the SimpleLog_sdk logs, then a tracking record saved and uploaded by SaveLog.
// Usage: Example [URL], the collector's upload address (Struct.url); without it, the default stays.
using System;
using System.Text.Json;
using HMarkLogHelper;

// The Log and Run files below go into a Log folder under the base directory, split into a
// subfolder per day and a file per hour.
SimpleLog_sdk.CommunicateLog("example started");
SimpleLog_sdk.ExceptionLog("no exception, an example line");
SimpleLog_sdk.RunTimeLog("example", "0 ms");
SimpleLog_sdk.TestLog("an example line" + Environment.NewLine, "example: ");
SimpleLog_sdk.DeleteLog(30);

Struct.MyStruct.user_info.user_id = 1;
Struct.MyStruct.user_info.user_name = "example";
Struct.MyStruct.device_info.sn = "W20-0001";
Struct.MyStruct.device_info.device_type = "W20";
MessageItem item = new MessageItem { step = "1" };
item.edit_model_data.@event = "print";
item.edit_model_data.page_name = "EditPage";
Struct.MyStruct.message.Add(item);
string logs = JsonSerializer.Serialize(Struct.MyStruct);

if (args.Length > 0) Struct.url = args[0];
Console.WriteLine("SaveLog returned " + Struct.SaveLog(logs));
// This path is built with the same concatenation as SimpleLog_sdk.Log, so it names the file
// written above unless the hour has changed in between.
Console.WriteLine("hourly log: " + AppDomain.CurrentDomain.BaseDirectory + "Log" + "\\" + DateTime.Now.ToString("yyyyMMdd") + "\\" + DateTime.Now.ToString("yyyyMMddHH") + ".txt");
