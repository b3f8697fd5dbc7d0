// Stand-in for the host CMS (Umbraco): logging of both API versions (the newer ILogger, the older
// static LogHelper and LoggerResolver). Entries go to standard error, or to
// App_Data/Logs/host.log when the site is hosted.
using System;
using System.IO;

namespace Umbraco.Core.Logging
{
    public interface ILogger
    {
        void Debug(Type reporting, string message);

        void Error(Type reporting, Exception exception, string message);
    }

    public static class LoggerExtensions
    {
        public static void Debug<T>(this ILogger logger, string message)
        {
            logger.Debug(typeof(T), message);
        }
    }

    public static class LogHelper
    {
        public static void Debug<T>(string message)
        {
            LoggerResolver.Current.Logger.Debug(typeof(T), message);
        }

        public static void Error<T>(string message, Exception exception)
        {
            LoggerResolver.Current.Logger.Error(typeof(T), exception, message);
        }
    }

    public class LoggerResolver
    {
        internal LoggerResolver(ILogger logger)
        {
            Logger = logger;
        }

        public static LoggerResolver Current { get; internal set; }

        public ILogger Logger { get; }
    }

    internal class Logger : ILogger
    {
        private readonly string _file;
        private readonly object _lock = new object();

        // A null file writes to standard error.
        public Logger(string file)
        {
            _file = file;
        }

        public void Debug(Type reporting, string message)
        {
            Write("DEBUG", reporting, message);
        }

        public void Error(Type reporting, Exception exception, string message)
        {
            Write("ERROR", reporting, message + Environment.NewLine + exception);
        }

        private void Write(string level, Type reporting, string message)
        {
            var line = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} {level} {reporting?.FullName}: {message}";
            lock (_lock)
            {
                if (_file == null)
                {
                    Console.Error.WriteLine(line);
                }
                else
                {
                    // Each entry is one plain line appended to the file; Umbraco 7 logs through
                    // log4net and Umbraco 8 through Serilog, whose configuration decides format
                    // and destination.
                    File.AppendAllText(_file, line + Environment.NewLine);
                }
            }
        }
    }
}
