using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Keeps the errors, failed asserts and exceptions that Unity logs in a file in the app's folder, so
/// a problem met on a player's device can be read afterwards. It listens from construction on;
/// plain logs and warnings are left to the console.
/// </summary>
public class LogHandler
{
    private const string LOG_FILE_NAME = "ErrorLog.txt";

    private readonly string logPath;

    public LogHandler()
    {
        this.logPath = PhoneInfo.GetSavePath(LOG_FILE_NAME);
        Application.logMessageReceived += this.handleLog;
    }

    private void handleLog(string condition, string stackTrace, LogType type)
    {
        if (type == LogType.Log || type == LogType.Warning)
            return;

        string entry = string.Format("[{0:yyyy-MM-dd HH:mm:ss}] {1}: {2}\n", DateTime.UtcNow, type, condition);
        if (!string.IsNullOrEmpty(stackTrace))
            entry += stackTrace.TrimEnd('\n') + "\n";
        File.AppendAllText(this.logPath, entry);
    }
}
