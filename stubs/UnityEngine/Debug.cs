// Stand-in for UnityEngine.Debug, LogType and UnityException: log lines go to the console (when
// StandIn.LogToConsole), to Application.logMessageReceived, and errors also to StandIn.Errors.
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

    /// <summary>
    /// An error raised by the engine.
    /// </summary>
    public class UnityException : Exception
    {
        public UnityException()
        {
        }

        public UnityException(string message) : base(message)
        {
        }

        public UnityException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// Logging. Nothing is drawn headless: the Draw calls only trace to System.Diagnostics listeners.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message)
        {
            Write(LogType.Log, message, null);
        }

        public static void Log(object message, Object context)
        {
            Write(LogType.Log, message, context);
        }

        public static void LogWarning(object message)
        {
            Write(LogType.Warning, message, null);
        }

        public static void LogWarning(object message, Object context)
        {
            Write(LogType.Warning, message, context);
        }

        public static void LogError(object message)
        {
            Write(LogType.Error, message, null);
        }

        public static void LogError(object message, Object context)
        {
            Write(LogType.Error, message, context);
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            Write(LogType.Error, string.Format(format, args), null);
        }

        public static void LogException(Exception exception)
        {
            Write(LogType.Exception, exception, null);
        }

        public static void LogException(Exception exception, Object context)
        {
            Write(LogType.Exception, exception, context);
        }

        /// <summary>
        /// Unlike Unity, where Debug.Assert calls are compiled only when UNITY_ASSERTIONS is
        /// defined, this stub checks the condition in every build.
        /// </summary>
        public static void Assert(bool condition)
        {
            if (!condition)
            {
                Write(LogType.Assert, "Assertion failed", null);
            }
        }

        public static void Assert(bool condition, object message)
        {
            if (!condition)
            {
                Write(LogType.Assert, message, null);
            }
        }

        public static void DrawLine(Vector3 start, Vector3 end)
        {
            DrawLine(start, end, new Color(1f, 1f, 1f, 1f), 0f);
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f)
        {
            System.Diagnostics.Trace.WriteLine("DrawLine " + start + " -> " + end);
        }

        private static void Write(LogType type, object message, Object context)
        {
            string text = message == null ? "Null" : message.ToString();
            // Unity keeps the context only to point at the object and leaves the message text as
            // given; this stub instead appends the context's name. That longer text is what
            // reaches StandIn.Errors and the console, and also logMessageReceived when the message
            // is not an exception.
            if (context != null)
            {
                text += " (context: " + context.name + ")";
            }
            bool error = type == LogType.Error || type == LogType.Exception || type == LogType.Assert;
            if (error)
            {
                StandIn.Errors.Add(text);
            }
            if (StandIn.LogToConsole)
            {
                if (error || type == LogType.Warning)
                {
                    Console.Error.WriteLine("[" + type + "] " + text);
                }
                else
                {
                    Console.WriteLine(text);
                }
            }
            Exception exception = message as Exception;
            Application.RaiseLog(exception == null ? text : exception.GetType().Name + ": " + exception.Message, exception == null ? string.Empty : exception.StackTrace ?? string.Empty, type);
        }
    }
}
