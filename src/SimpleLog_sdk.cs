/*
 * Appends timestamped text to log files on local disk and deletes old day folders. Log and RunLog
 * build the same path under the application base directory: a Log folder, then a day folder named
 * yyyyMMdd, then an hourly file named yyyyMMddHH. RunLog's file name ends in Run.txt. Each of the
 * two takes its own static lock, so threads in this process don't interleave lines in one file.
 * CommunicateLog, ExceptionLog and RunTimeLog only forward to these with a fixed or given tag.
 * TestLog writes raw text to a fixed folder on drive D and rotates it by size, and DeleteLog
 * removes day folders older than a given number of days.
 */
using System;
using System.Text;
using System.IO;

/// <summary>
/// 简单文件日志工具
/// </summary>
public class SimpleLog_sdk
{
    public SimpleLog_sdk() { }
   
    /// <summary>
    /// Log, RunLog and TestLog each lock a different object, so they can run at the same time as
    /// each other; the locks only order threads within this process.
    /// </summary>
    private static object LockObject = new object();//主要线程锁对象
    private static object RunLockObject = new object();//主要线程锁对象
    private static object TestLockObject = new object();//主要线程锁对象
    /// <summary>
    /// 通讯日志
    /// </summary>
    /// <param name="content">抛出的异常消息，或者打印的内容</param>
    public static void CommunicateLog(string content)
    {
        // Tags the entry "Communicate" and sends it through Log to the hourly .txt file.
        Log("Communicate", content);
    }
    /// <summary>
    /// 异常日志
    /// </summary>
    /// <param name="content">抛出的异常消息，或者打印的内容</param>
    public static void ExceptionLog(string content)
    {
        Log("Exception", content);
    }
    /// <summary>
    /// 普通自定义字段测试
    /// </summary>
    /// <param name="content">抛出的异常消息，或者打印的内容</param>
    public static void TestLog(string content)
    {
        // The empty tag is passed explicitly because a one-argument call here would bind to this
        // same overload and recurse forever. C# prefers the candidate that needs no omitted
        // optional parameter.
        TestLog(content, "");
    }

    /// <summary>
    /// 运算时间间隔log
    /// </summary>
    public static void RunTimeLog(string description, string content)
    {
        // The description becomes the tag, so these entries go to the hourly Run.txt file, not the
        // general log.
        RunLog(description, content);
    }


    /// <summary>
    /// 日志方法
    /// </summary>
    /// <param name="content">运行时抛出的异常信息</param>
    public static void Log(string Marque, string content)
    {

        lock (LockObject)
        {
            // 在运行目录下检查Log文件夹是否存在,如果不存在则创建  
            string FileDirectory = "Log";
            // When the base directory is null or empty, every step below is skipped and the entry
            // is dropped without any error.
            string rootpath = AppDomain.CurrentDomain.BaseDirectory;
            if (!string.IsNullOrEmpty(rootpath))
            {
                // The concatenation adds no separator, so it relies on BaseDirectory ending in a
                // path separator, as it normally does.
                rootpath = AppDomain.CurrentDomain.BaseDirectory + FileDirectory; //获取系统的当前目录

                if (!Directory.Exists(rootpath))
                {
                    Directory.CreateDirectory(rootpath);
                }

                rootpath = rootpath + "\\" + DateTime.Now.ToString("yyyyMMdd"); //按当天日期建子目录
                if (!Directory.Exists(rootpath))
                {
                    Directory.CreateDirectory(rootpath);
                }
                // The hour in the name starts a new file each hour; for example, an entry written
                // at 14:xx goes to the file ending in 14.txt inside that day's folder.
                rootpath = rootpath + "\\" + DateTime.Now.ToString("yyyyMMddHH") + ".txt"; //判断log文件
                if (!File.Exists(rootpath))
                {
                    FileStream fs = File.Create(rootpath);
                    fs.Close();
                }
                if (File.Exists(rootpath))
                {
                    // The file is opened in append mode and closed after each line, so it is not
                    // held open between calls. Encoding.Default makes the bytes depend on the
                    // runtime's default encoding.
                    StreamWriter sw = new StreamWriter(rootpath, true, System.Text.Encoding.Default);
                    // Each line holds the timestamp with milliseconds, a full-width colon, the
                    // tag, " -->", and then the content.
                    sw.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + "：" + Marque + " -->" + content);
                    sw.Close();
                }

            }
        }

    }

    /// <summary>
    /// Does the same steps as Log under its own lock, but the hourly file name ends in Run.txt.
    /// </summary>
    public static void RunLog(string Marque, string content)
    {
        
        lock (RunLockObject)
        {
            // 在运行目录下检查Log文件夹是否存在,如果不存在则创建  
            string FileDirectory = "Log";
            string rootpath = AppDomain.CurrentDomain.BaseDirectory;
            if (!string.IsNullOrEmpty(rootpath))
            {
                rootpath = AppDomain.CurrentDomain.BaseDirectory + FileDirectory; //获取系统的当前目录

                if (!Directory.Exists(rootpath))
                {
                    Directory.CreateDirectory(rootpath);
                }

                rootpath = rootpath + "\\" + DateTime.Now.ToString("yyyyMMdd"); //按当天日期建子目录
                if (!Directory.Exists(rootpath))
                {
                    Directory.CreateDirectory(rootpath);
                }
                rootpath = rootpath + "\\" + DateTime.Now.ToString("yyyyMMddHH") + "Run.txt"; //判断log文件
                if (!File.Exists(rootpath))
                {
                    FileStream fs = File.Create(rootpath);
                    fs.Close();
                }
                if (File.Exists(rootpath))
                {
                    StreamWriter sw = new StreamWriter(rootpath, true, System.Text.Encoding.Default);
                    sw.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + "：" + Marque + " -->" + content);
                    sw.Close();
                }

            }
        }

    }

    public static void TestLog(string content, string Marque = "")
    {

        lock (TestLockObject)
        {
            // 检查D盘下tto_log文件夹是否存在,如果不存在则创建  
            string FileDirectory = "tto_log";
            // The target folder is fixed at D:\tto_log whatever the application directory is, so
            // the emptiness check below always passes.
            string rootpath = @"D:\";
            if (!string.IsNullOrEmpty(rootpath))
            {
                rootpath = rootpath + FileDirectory;

                if (!Directory.Exists(rootpath))
                {
                    Directory.CreateDirectory(rootpath);
                }

                string fileName = rootpath + "\\1.txt";
                FileStream fs;
                if (!File.Exists(fileName))
                {
                    fs = File.Create(fileName);
                    fs.Close();
                }
                // The file is opened only to read its Length and is closed on both branches before
                // any move or write.
                fs = File.OpenRead(fileName);
                // The limit is 10 * 1024 * 1024 = 10,485,760 bytes. It is checked before writing,
                // so 1.txt can end up above it by the size of the last write.
                if (fs.Length > 10 * 1024 * 1024)
                {
                    fs.Close();
                    // Archives shift up one number, starting from the top. At i=9 any 10.txt is
                    // deleted and 9.txt is renamed to 10.txt; at i=1, 1.txt becomes 2.txt. So only
                    // files 1 to 10 remain, and the oldest content is dropped.
                    for (int i = 9; i > 0; i--)
                    {
                        string tempFileName = string.Format("{0}\\{1}.txt", rootpath, i);
                        string newTempFileName = string.Format("{0}\\{1}.txt", rootpath, i + 1);
                        if (File.Exists(newTempFileName))
                        {
                            File.Delete(newTempFileName);
                        }
                        if (File.Exists(tempFileName))
                        {
                            File.Move(tempFileName, newTempFileName);
                        }
                    }
                    // The loop has already renamed 1.txt to 2.txt, so 1.txt is recreated empty for
                    // this write.
                    File.Delete(fileName);
                    fs = File.Create(fileName);
                    fs.Close();
                }
                else
                    fs.Close();
                if (File.Exists(fileName))
                {
                    StreamWriter sw = new StreamWriter(fileName, true, System.Text.Encoding.Default);
                    // This uses Write rather than WriteLine and adds no timestamp. The tag and
                    // content go in as they are, so entries run together unless the content
                    // carries its own line breaks.
                    sw.Write(Marque + content);
                    sw.Close();
                }

            }
        }

    }



    /// <summary>
    /// 日志删除操作
    /// </summary>
    /// <param name="outDays">日志保存天数</param>
    public static void DeleteLog(int outDays)
    {
        // Uses the same Log folder as Log and RunLog. If the folder is missing, it is created and
        // nothing is deleted.
        string rootpath = AppDomain.CurrentDomain.BaseDirectory + "Log"; //获取系统的当前目录
        if (!Directory.Exists(rootpath))
        {
            Directory.CreateDirectory(rootpath);
        }
        else
        {
            string[] directoryNames = Directory.GetDirectories(rootpath);
            DateTime NowTime = DateTime.Now;
            foreach (string path in directoryNames)
            {
                string dirName = Path.GetFileName(path);
                // Each subfolder name must parse as yyyyMMdd. Otherwise ParseExact throws and the
                // remaining folders are not checked.
                DateTime dirTime = DateTime.ParseExact(dirName, "yyyyMMdd", System.Globalization.CultureInfo.CurrentCulture);
                // dirTime is midnight of the folder's day. With outDays 7, a folder from 7 days
                // back gives Days 7 at any hour and stays; one from 8 days back gives 8 and is
                // removed with its contents.
                if (NowTime.Subtract(dirTime).Days > outDays) Directory.Delete(path, true);
            }
        }
    }
}
