using System;
using System.IO;

namespace elnoVex.Common
{
  /// <summary>Where and how much a <see cref="LoggerUtil"/> writes.</summary>
  public class LoggingConfig
  {
    public string BaseName { get; set; } = "";
    public LoggerUtil.LoggerUtil_Level Level { get; set; } = LoggerUtil.LoggerUtil_Level.INFO;
    public string Directory { get; set; }
    public bool LogToConsole { get; set; }
    public int MaxFileNumber { get; set; } = 20;
    public int MaxFileSizeKB { get; set; } = 8192;
  }

  /// <summary>
  /// The library's log: entries at or above the configured level go to a file in the configured directory (a new file
  /// once the current one reaches MaxFileSizeKB, the oldest removed past MaxFileNumber) and, if asked, to the console.
  /// </summary>
  public class LoggerUtil
  {
    public enum LoggerUtil_Level
    {
      VERBOSE,
      INFO,
      ERROR,
      CRITICAL,
    }

    private readonly LoggingConfig _config;
    private readonly object _lock = new object();
    private string _file;

    public LoggerUtil(LoggingConfig config)
    {
      _config = config;
    }

    /// <summary>Raised for every CRITICAL entry.</summary>
    public event SystemCriticalResponse SystemCritical;

    public void AddVerboseLogEntry(string msg) => AddLogEntry(LoggerUtil_Level.VERBOSE, msg);

    public void AddInfoLogEntry(string msg) => AddLogEntry(LoggerUtil_Level.INFO, msg);

    public void AddErrorLogEntry(string msg) => AddLogEntry(LoggerUtil_Level.ERROR, msg);

    public void AddCriticalLogEntry(string msg)
    {
      AddLogEntry(LoggerUtil_Level.CRITICAL, msg);
      SystemCritical?.Invoke(LoggerUtil_Level.CRITICAL, msg);
    }

    public void AddLogEntry(LoggerUtil_Level level, string msg)
    {
      if (level < _config.Level)
      {
        return;
      }

      string line = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} {level,-8} {msg}";
      lock (_lock)
      {
        if (_config.LogToConsole)
        {
          Console.WriteLine(line);
        }

        if (string.IsNullOrEmpty(_config.Directory))
        {
          return;
        }

        try
        {
          System.IO.Directory.CreateDirectory(_config.Directory);
          if (_file == null || (File.Exists(_file) && new FileInfo(_file).Length >= _config.MaxFileSizeKB * 1024L))
          {
            _file = Path.Combine(_config.Directory, $"{_config.BaseName}elnoVex_{DateTime.Now:yyyyMMdd_HHmmss_fff}.log");
            var old = new DirectoryInfo(_config.Directory).GetFiles($"{_config.BaseName}elnoVex_*.log");
            Array.Sort(old, (a, b) => string.CompareOrdinal(a.Name, b.Name));
            for (int i = 0; i <= old.Length - _config.MaxFileNumber; i++)
            {
              old[i].Delete();
            }
          }

          File.AppendAllText(_file, line + Environment.NewLine);
        }
        catch (IOException)
        {
          // A log that cannot be written must not stop the decoder connection.
        }
      }
    }
  }

  /// <summary>The process-wide log, for code that has no logger of its own; set <see cref="Logger"/> to direct it.</summary>
  public static class LoggerSingleton
  {
    public static LoggerUtil Logger { get; set; } = new LoggerUtil(new LoggingConfig());

    public static void LogInfo(string msg) => Logger.AddInfoLogEntry(msg);

    public static void LogError(string msg) => Logger.AddErrorLogEntry(msg);
  }
}
