// Stand-in for the Unity engine's Debug, ILogger, Logger and LogType (UnityEngine), written for this project; not Unity's code.
using System;

namespace UnityEngine
{
    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public interface ILogger
    {
        bool logEnabled { get; set; }
        LogType filterLogType { get; set; }
        bool IsLogTypeAllowed(LogType logType);
    }

    public class Logger : ILogger
    {
        /// <summary>
        /// Unlike Unity's Logger, which is built around an ILogHandler that it passes messages to,
        /// this one has no handler, and Emit writes to the console itself.
        /// </summary>
        public Logger()
        {
            logEnabled = true;
            filterLogType = LogType.Log;
        }

        public bool logEnabled { get; set; }
        public LogType filterLogType { get; set; }

        public bool IsLogTypeAllowed(LogType logType)
        {
            if (!logEnabled)
                return false;
            if (logType == LogType.Exception)
                return true;
            return filterLogType != LogType.Exception && logType <= filterLogType;
        }
    }

    // Every message goes to Application.logMessageReceived; it is written to the console only
    // while unityLogger allows its type (logEnabled and filterLogType).
    public static class Debug
    {
        static readonly ILogger s_Logger = new Logger();
        static readonly object s_Lock = new object();

        public static ILogger unityLogger { get { return s_Logger; } }

        public static void Log(object message) { Emit(LogType.Log, Text(message), ""); }
        /// <summary>
        /// Every overload that takes a context ignores it, while in Unity the context ties the
        /// console entry to that object.
        /// </summary>
        public static void Log(object message, Object context) { Emit(LogType.Log, Text(message), ""); }
        public static void LogFormat(string format, params object[] args) { Emit(LogType.Log, string.Format(format, args), ""); }
        public static void LogFormat(Object context, string format, params object[] args) { Emit(LogType.Log, string.Format(format, args), ""); }

        public static void LogWarning(object message) { Emit(LogType.Warning, Text(message), ""); }
        public static void LogWarning(object message, Object context) { Emit(LogType.Warning, Text(message), ""); }
        public static void LogWarningFormat(string format, params object[] args) { Emit(LogType.Warning, string.Format(format, args), ""); }
        public static void LogWarningFormat(Object context, string format, params object[] args) { Emit(LogType.Warning, string.Format(format, args), ""); }

        public static void LogError(object message) { Emit(LogType.Error, Text(message), ""); }
        public static void LogError(object message, Object context) { Emit(LogType.Error, Text(message), ""); }
        public static void LogErrorFormat(string format, params object[] args) { Emit(LogType.Error, string.Format(format, args), ""); }
        public static void LogErrorFormat(Object context, string format, params object[] args) { Emit(LogType.Error, string.Format(format, args), ""); }

        public static void LogException(Exception exception) { LogException(exception, null); }

        public static void LogException(Exception exception, Object context)
        {
            if (exception == null)
            {
                Emit(LogType.Exception, "Null", "");
                return;
            }
            Emit(LogType.Exception, exception.GetType().FullName + ": " + exception.Message, exception.StackTrace ?? "");
        }

        static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }

        static void Emit(LogType type, string condition, string stackTrace)
        {
            lock (s_Lock)
            {
                if (s_Logger.IsLogTypeAllowed(type))
                {
                    switch (type)
                    {
                        case LogType.Log:
                            Console.Out.WriteLine(condition);
                            break;
                        case LogType.Warning:
                            Console.Out.WriteLine("Warning: " + condition);
                            break;
                        default:
                            Console.Error.WriteLine(type + ": " + condition);
                            if (stackTrace.Length > 0)
                                Console.Error.WriteLine(stackTrace);
                            break;
                    }
                }
                // Filtered messages still reach the callback here, while in Unity a message that
                // unityLogger filters out is never passed on to logMessageReceived.
                Application.CallLogCallback(condition, stackTrace, type);
            }
        }
    }
}
