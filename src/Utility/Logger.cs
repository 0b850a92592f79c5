/*
 * Process-wide logging layer over log4net. Init builds one instance, and its constructor fills the
 * static fields. It loads logging.config from the application base directory, points the first
 * file appender at a per-project, per-day file and sets the level mask. Log calls then work only
 * on static state: the exception overload flattens an exception into a one-line message, and the
 * basic overload drops empty or repeated messages, applies the mask and calls the matching log4net
 * method. Before Init, nothing is written because the mask is still None.
 */
using System;
using System.IO;
using log4net;
using System.Linq;
using System.Diagnostics;
using System.Collections.Concurrent;
using log4net.Appender;

namespace ZenleNo.Utility
{
    public class Logger
    {
        #region ctor (s)

        private Logger(string projectName)
        {
            mEventLogName = projectName;
            ErrorsList = new ConcurrentBag<string>();
        }

        private Logger(string projectName, string logPath, Level level = Level.Info | Level.Warning | Level.Fatal, bool isConsole = false)
        {
            mEventLogName = projectName;
            LogLevel = level;

            // Only one trailing backslash is removed, so C:\Logs\ becomes C:\Logs before
            // Path.Combine below.
            if (logPath != null && logPath.Length > 0 && logPath[logPath.Length - 1] == '\\')
            {
                logPath = logPath.Substring(0, logPath.Length - 1);
            }

            ErrorsList = new ConcurrentBag<string>();

            string fileName = Path.Combine(new[] { System.AppDomain.CurrentDomain.BaseDirectory + "logging.config" });
            try
            {
                if (File.Exists(fileName))
                    log4net.Config.XmlConfigurator.Configure(new FileInfo(fileName));

                // The logger is fetched under the name of typeof(string). A failure here is
                // swallowed and leaves _Logger null, which makes every Log call write nothing.
                _Logger = LogManager.GetLogger(typeof(string));
            }
            catch { }

            // Watches the file so edits are reloaded while the process runs; this call runs
            // whether or not the file exists.
            log4net.Config.XmlConfigurator.ConfigureAndWatch(new FileInfo(fileName));

            try
            {
                // Outside console mode, the first FileAppender is pointed at
                // projectName_yyyy_MM_dd.log. The file goes under the relative .\Logs when logPath
                // is empty, else under logPath, and the date is taken once, at construction.
                if (!isConsole)
                {
                    // Change status of the file in the log4net.Config to the incoming parameter
                    var fileAppender = LogManager.GetRepository().GetAppenders().FirstOrDefault(appender => appender is FileAppender);
                    if (fileAppender != null)
                    {
                        var currAppender = (FileAppender)fileAppender;
                        // Change the name of the file
                        if (string.IsNullOrEmpty(logPath))
                            currAppender.File = ".\\Logs\\" + projectName + "_" + DateTime.Now.ToString("yyyy_MM_dd") + ".log";
                        else
                            currAppender.File = Path.Combine(logPath, projectName + "_" + DateTime.Now.ToString("yyyy_MM_dd") + ".log");
                        // ActivateOptions reopens the appender so the new File value takes effect.
                        currAppender.ActivateOptions();
                    }
                }
            }
            catch { }

            // Finally applies log4net's default configuration from the application config file.
            log4net.Config.XmlConfigurator.Configure();
        }
        private static readonly object mLock = new object();
        #endregion

        #region public funcs

        /// <summary>
        /// Double-checked lock: only the first call creates the instance, so later calls with other
        /// arguments change nothing.
        /// </summary>
        public static void Init(string projectName, string logPath, Level level = Level.Info | Level.Warning | Level.Fatal, bool isConsole = false)
        {
            // init single instance
            if (_instance == null)
            {
                lock (mLock)
                {
                    if (_instance == null)
                    {
                        _instance = new Logger(projectName, logPath, level, isConsole);
                    }
                }
            }
        }

        public static void Log(Level level, string title, Exception exception, int eventId)
        {
            try
            {
                string msg = string.Empty;
                string formattedMessage = string.Empty;
                if (exception != null)
                {
                    // remove empty lines
                    string exceptionMessage = exception.Message.Replace("\r\n", "").Replace("\n", "");

                    // stack trace
                    var st = new StackTrace(exception, true);
                    // Frame 0 is where the exception was thrown. Its line number is 0 without
                    // debug symbols, which is why the method name is used instead.
                    var frame = st.GetFrame(0);
                    int line = 0;
                    string stackTrace = string.Empty;
                    if (frame != null)
                    {
                        line = frame.GetFileLineNumber();
                        if (line > 0)
                            stackTrace = line.ToString();
                        else
                            stackTrace = frame.GetMethod().Name;
                    }
                    // compile formatted message
                    formattedMessage = exceptionMessage + ", Line:" + stackTrace;

                    if (!string.IsNullOrEmpty(title))
                        formattedMessage = ", " + formattedMessage;
                }

                msg = string.IsNullOrEmpty(title) ? (formattedMessage ?? "") : title + formattedMessage;

                Log(level, msg, eventId);
            }
            catch { }
        }

        /// <summary>
        /// Filters in this order: empty message, already-seen message, level None, then level
        /// outside the mask. A message is remembered before the level checks, so text rejected by
        /// the mask still blocks the same text later at an allowed level.
        /// </summary>
        public static void Log(Level level = Level.Info, string message = "", int eventId = 0)
        {
            try
            {
                if (string.IsNullOrEmpty(message))
                    return;

                // ensure we won't get duplicated errors in the same request/session
                if (ErrorsList.Count > 0 && ErrorsList.Contains(message))
                    return;
                ErrorsList.Add(message);

                // eventId 0 gives a leading space and no prefix, while 1003 gives "Alert_1003 "
                // followed by the message.
                var entry = (eventId == 0 ? string.Empty : "Alert_" + eventId) + " " + message;

                if(LogLevel == Level.None)
                    return;
                // HasFlag needs all bits of level. Error is 3, the Info and Warning bits together,
                // so a mask holding both admits Error, and the default mask 7 admits all four
                // levels.
                if (!LogLevel.HasFlag(level))
                    return;

                switch (level)
                {
                    case (Level.Fatal):
                        if (_Logger != null)
                            _Logger.Fatal(entry);
                        break;

                    case (Level.Error):
                        if (_Logger != null)
                            _Logger.Error(entry);
                        break;

                    case (Level.Info):
                        if (_Logger != null)
                            _Logger.Info(entry);
                        break;

                    case (Level.Warning):
                        if (_Logger != null)
                            _Logger.Warn(entry);
                        break;
                    case (Level.None):
                        break;
                }
            }
            catch { }
        }
        #endregion

        #region public const / enums
        [Flags]
        public enum Level
        {
            None = 0,
            Info = 1,
            Warning = 2,
            Error = 3,
            Fatal = 4,
        }
        #endregion

        #region members
        private static string mEventLogName = "Jalnelix";
        static ILog _Logger = null;
        /// <summary>
        /// Entries are never removed, so every logged text stays suppressed for the life of the
        /// process, and each Contains call scans the whole bag.
        /// </summary>
        static ConcurrentBag<string> ErrorsList = new ConcurrentBag<string>();
        private static Logger _instance;
        /// <summary>
        /// Defaults to None until the constructor sets it.
        /// </summary>
        private static Logger.Level LogLevel;
        #endregion
    }
}
