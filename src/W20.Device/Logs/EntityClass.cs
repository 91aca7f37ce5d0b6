/*
 * Defines a tree of plain property classes rooted at Root, plus a static helper that passes a log
 * string to a native library and then uploads it. Struct.SaveLog encodes the string as UTF-8 and
 * calls LogCreateProcess with a per-day errorLogs folder under the application base directory.
 * Only when that returns zero does it call UploadLogs for the folder with the configured URL. It
 * records each call through SimpleLog_sdk.CommunicateLog. Root owns one User_info, one
 * Device_info, one App_info (which owns an Os_info) and lists of MessageItem and ExtendItem. Each
 * is created with its owner and has no setter, so callers fill these objects in place.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using System.IO;

namespace HMarkLogHelper
{
    public class Struct
    {
        /// <summary>
        /// Both imports are resolved against this library name on first call, so a missing library
        /// surfaces as an exception inside SaveLog's try block.
        /// </summary>
        private const string HELPERDLL = "LogCreateUtility.dll";
        public const CharSet charSet = CharSet.Ansi;

        /// <summary>
        /// This is the upload target passed to UploadLogs. It is a public static field, so other
        /// code can change it before SaveLog runs.
        /// </summary>
        public static string url = "http://eventtracking.logcollector.example/api/collecteFileLogEncryption";
        
        /// <summary>
        /// The bytes come with an explicit length, so no terminating zero is needed. The folder
        /// path is marshalled as an ANSI string, as CharSet.Ansi specifies.
        /// </summary>
        [DllImport(HELPERDLL, EntryPoint = "LogCreateProcess", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern int LogCreateProcess(byte[] strLog, int strLogJsonLength, string strFilePath);

        /// <summary>
        /// buffSize gives the capacity of the strResponse buffer, which the caller allocates.
        /// </summary>
        [DllImport(HELPERDLL, EntryPoint = "UploadLogs", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
         private static extern int UploadLogs(string strFilePath, string strUrl, byte[] strResponse, int buffSize);

        /// <summary>
        /// A single static Root instance shared by every caller of this class.
        /// </summary>
        public static Root MyStruct = new Root();
        /// <summary>
        /// 记录日志
        /// </summary>
        public static int SaveLog(string logs)
        {
            // Result codes: -2 if LogCreateProcess returned nonzero or something threw before this
            // point; -1 if it succeeded but the upload returned nonzero or threw; 0 if both calls
            // returned 0.
            int ret = -2;
            try
            {
                // The day folder uses a two-digit year (yyMMdd), unlike the yyyyMMdd folders
                // SimpleLog_sdk creates, and sits under errorLogs in the base directory.
                string _path = AppDomain.CurrentDomain.BaseDirectory + @"errorLogs\" + DateTime.Now.ToString("yyMMdd");
                if (!Directory.Exists(_path)) Directory.CreateDirectory(_path);
                byte[] datas = System.Text.Encoding.UTF8.GetBytes(logs);
                // A nonzero flag skips the upload and leaves ret at -2.
                int flag = LogCreateProcess(datas, datas.Length, _path);
                SimpleLog_sdk.CommunicateLog(string.Format("LogCreateProcess接口调用接口{2}，参数1：{0}；参数2：{1}," , "logs", _path, flag.ToString()));
                if (flag == 0)
                {
                    ret = -1;
                    // Allocates a 2048-byte buffer, and the same length is passed to UploadLogs as
                    // its size.
                    byte[] response = new byte[2048];
                    flag = UploadLogs(_path, url, response, response.Length);
                    // Zero bytes in the unused tail of the buffer become spaces and are trimmed,
                    // so a short reply followed by zeros yields just the reply text.
                    string result = System.Text.Encoding.UTF8.GetString(response).Replace('\x0', ' ').Trim();
                    SimpleLog_sdk.CommunicateLog(string.Format("UploadLogs接口调用接口{2}，参数1：{0}；参数2：{1}," , _path, "url", flag.ToString()));
                    if (flag == 0)
                        ret = 0;
                }
            }
            catch(Exception ex)
            {
                // The exception is logged and not rethrown, so ret keeps the value it had reached,
                // -2 or -1.
                SimpleLog_sdk.CommunicateLog("接口调用异常：" + ex.ToString());
            }
            return ret;
        }
    }

    /// <summary>
    /// Properties with lowercase underscore names sit over private fields that start at 0 or an
    /// empty string, so an unset value reads as empty rather than null. is_vip is held as a string.
    /// </summary>
    public class User_info
    {
        private int userID = 0;
        private string userName = "";
        private string Email = "";
        private string isVip = "";

        public int user_id
        {
            get { return userID; }
            set { userID = value; }
        }

        public string user_name
        {
            get { return userName; }
            set { userName = value; }
        }

        public string email
        {
            get { return Email; }
            set { Email = value; }
        }

        public string is_vip
        {
            get { return isVip; }
            set { isVip = value; }

        }

    }

    /// <summary>
    /// Follows the same pattern as User_info: every value, including both version fields, is a
    /// string that starts empty.
    /// </summary>
    public class Device_info
    {
        private string SN = "";
        private string deviceType = "";
        private string firm_Version = "";
        private string wifi_Version = "";

        public string sn
        {
            get { return SN; }
            set { SN = value; }
        }

        public string device_type
        {
            get { return deviceType; }
            set { deviceType = value; }
        }

        public string firm_version
        {
            get { return firm_Version; }
            set { firm_Version = value; }
        }

        public string wifi_version
        {
            get { return wifi_Version; }
            set { wifi_Version = value; }
        }

        

    }

    /// <summary>
    /// The backing fields are declared after the properties. Every property is a string starting
    /// empty, except android_from_back, an int starting at 0.
    /// </summary>
    public class Os_info
    {
        public string cpu
        {
            get { return Cpu; }
            set { Cpu = value;  }
        }

        public string brand
        {
            get { return Brand; }
            set { Brand = value; }
        }

        public string manufacturer
        {
            get { return Manufacturer; }
            set { Manufacturer = value; }
        }

        public string model
        {
            get { return Model;  }
            set { Model = value; }
        }

        public string os_version
        {
            get { return os_Version; }
            set { os_Version = value; }
        }

        public string android_os_product
        {
            get { return android_os_Product; }
            set { android_os_Product = value; }
        }

        public string android_finger_printer
        {
            get { return android_finger_Printer; }
            set { android_finger_Printer = value; }
        }

        public string network
        {
            get { return netWork; }
            set { netWork = value; }
        }

        public string device_id
        {
            get { return device_ID; }
            set { device_ID = value; }
        }

        public string hardware_version
        {
            get { return hardware_Version; }
            set { hardware_Version = value; }
        }

        public string log_version
        {
            get { return log_Version; }
            set { log_Version = value; }
        }

        public int android_from_back
        {
            get { return android_from_Back; }
            set { android_from_Back = value; }
        }

        public string desc
        {
            get { return Desc; }
            set { Desc = value; }
        }

        public string is_root
        {
            get { return is_Root; }
            set { is_Root = value; }
        }

        public string addr
        {
            get { return Addr; }
            set { Addr = value; }
        }

        public string channel
        {
            get { return Channel; }
            set { Channel = value; }
        }

        public string memory
        {
            get { return Memory; }
            set { Memory = value; }
        }

        private string Cpu = "";
        private string Brand = "";
        private string Manufacturer = "";
        private string Model = "";
        private string os_Version = "";
        private string android_os_Product = "";
        private string android_finger_Printer = "";
        private string netWork = "";
        private string device_ID = "";
        private string hardware_Version = "";
        private string log_Version = "";
        private int android_from_Back = 0;
        private string Desc = "";
        private string is_Root = "";
        private string Addr = "";
        private string Channel = "";
        private string Memory = "";

    }

    /// <summary>
    /// app_name starts with a fixed non-empty default, while the other strings start empty. os_info
    /// has no setter, so the Os_info created with each App_info is the one callers edit.
    /// </summary>
    public class App_info
    {
        public string app_name
        {
            get { return app_Name; }
            set { app_Name = value;  }
        }

        public string app_version
        {
            get { return app_Version; }
            set { app_Version = value;  }
        }

        public string package_name
        {
            get { return package_Name; }
            set { package_Name = value; }
        }

        public string app_build_number
        {
            get { return app_build_Number; }
            set { app_build_Number = value; }
        }

        public string build_type
        {
            get { return build_Type; }
            set { build_Type = value;  }
        }

        public string os
        {
            get { return OS; }
            set { OS = value; }
        }

        public Os_info os_info
        {
            get { return os_Info; }
        }

        private string app_Name = "HMark_PC";
        private string app_Version = "";
        private string package_Name = "";
        private string app_build_Number = "";
        private string build_Type = "";
        private string OS = "";
        private Os_info os_Info = new Os_info();

    }

    /// <summary>
    /// Event name, times, parameters and response are all held as strings, so any formatting of
    /// them is left to the caller.
    /// </summary>
    public class Edit_model_data
    {
        /// <summary>
        /// The @ prefix lets the C# keyword serve as the property name, which is exposed as plain
        /// event.
        /// </summary>
        public string @event
        {
            get { return myEvent; }
            set { myEvent = value; }
        }

        public string desc
        {
            get { return Desc; }
            set { Desc = value; }

        }

        public string request_params
        {
            get { return request_Params; }
            set { request_Params = value; }
        }

        public string start_time
        {
            get { return start_Time; }
            set { start_Time = value; }
        }

        public string end_time
        {
            get { return end_Time; }
            set { end_Time = value; }
        }

        public string response
        {
            get { return Response; }
            set { Response = value; }
        }

        public string page_name
        {
            get { return page_Name; }
            set { page_Name = value; }
        }
        
        private string myEvent = "";
        private string Desc = "";
        private string request_Params = "";
        private string start_Time = "";
        private string end_Time = "";
        private string Response = "";
        private string page_Name = "";

    }

    /// <summary>
    /// Each item creates its own Edit_model_data, reachable only through the getter, so adding a
    /// new MessageItem to Root.message brings an empty payload ready to fill.
    /// </summary>
    public class MessageItem
    {
        public string step
        {
            get { return Step; }
            set { Step = value; }
        }

        public Edit_model_data edit_model_data
        {
            get { return edit_model_Data; }
        }

        private string Step = "";
        private Edit_model_data edit_model_Data = new Edit_model_data();
        
    }

    public class Extend
    {
 
    }
            
    /// <summary>
    /// code starts at 0 and es_index_type at a fixed default. The nested objects and lists are
    /// created here and have no setters, so they are never null.
    /// </summary>
    public class Root
    {
        public int code
        {
            get { return Code; }
            set { Code = value; }
        }


        public string es_index_type
        {
            get { return es_index_Type; }
            set { es_index_Type = value;  }
        }

        public string create_time
        {
            // The getter overwrites the stored value with the current time on every read, so a
            // value passed to the setter is never returned. Set any string and then read it, and
            // you get the moment of the read formatted as yyyy-MM-dd HH:mm:ss.
            get {create_Time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") ; return create_Time; }
            set { create_Time = value; }
        }

        public User_info user_info
        {
            get { return user_Info; }
        }

        public Device_info device_info
        {
            get { return Device_Info; }
        }

        public App_info app_info
        {
            get { return app_Info; }
        }

        public List<MessageItem> message
        {
            get { return Message; }
        }

        /// <summary>
        /// Holds the nested Root.ExtendItem type, not the top-level Extend class; neither declares
        /// any members.
        /// </summary>
        public List<ExtendItem> extend
        {
            get { return extends; }
        }

        private int Code = 0;
        private string es_index_Type = "pc";
        private string create_Time = "";
        private User_info user_Info = new User_info();
        private Device_info Device_Info = new Device_info();
        private App_info app_Info = new App_info();
        private List<MessageItem> Message = new List<MessageItem>();
        private List<ExtendItem> extends = new List<ExtendItem>();

        public class ExtendItem
        {
        }
    }
}
