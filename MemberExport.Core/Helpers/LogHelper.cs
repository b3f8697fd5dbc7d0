/*
 * Forwards debug messages and errors to Umbraco's current logger, tagging each entry with the
 * generic type argument T as its source.
 */
using System;

namespace MemberExport.Core.Helpers
{
    public static class LogHelper
    {
        public static void Debug<T>(String msg) where T : class
        {
            global::Umbraco.Core.Composing.Current.Logger.Debug(typeof(T), msg);
        }

        public static void LogError<T>(String msg, Exception ex) where T : class
        {
            global::Umbraco.Core.Composing.Current.Logger.Error(typeof(T), ex, msg);
        }
    }
}
