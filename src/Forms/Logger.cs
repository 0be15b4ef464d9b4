/*
 * Filters messages against one global severity threshold and writes the ones that pass to the
 * console and, once assigned, to a text box. Every overload ends in the two-argument log, which
 * checks the level, adds the prefix and hands the line to logRaw. The threshold and text box are
 * static, so changing either affects all callers. Helpers such as warn or error only fix the
 * level.
 */
using System;
using System.Windows.Forms;

namespace SuperMetroidAutoRepointTool.Forms.Logger
{
    public static class Logger
    {
        private static TextBox logTextBox;
        /// <summary>
        /// Lower members are more severe (ERROR is 0, DEBUG is 3), so a message passes when its
        /// level is at or below the threshold.
        /// </summary>
        public enum LogLevel { ERROR, WARN, INFO, DEBUG }
        /// <summary>
        /// With the default INFO, ERROR, WARN and INFO pass and DEBUG is dropped.
        /// </summary>
        public static LogLevel Level { get; set; } = LogLevel.INFO;
        /// <summary>
        /// Write-only; while unset or null, output goes only to the console.
        /// </summary>
        public static TextBox LogTextBox { set => logTextBox = value; }

        static void logRaw(string message)
        {
            Console.WriteLine(message);
            if (logTextBox != null)
                logTextBox.AppendText(message + "\r\n");
        }

        public static void log(LogLevel level, string message)
        {
            // The output looks like "[WARN] disk full".
            if (level <= Level)
                logRaw(string.Format("[{0}] {1}", level.ToString().ToUpper(), message));
        }

        public static void log(LogLevel level, string format, params object[] args)
        {
            // Checking first skips string.Format for messages that would be dropped.
            if (level <= Level)
                log(level, string.Format(format, args));
        }

        public static void log(LogLevel level, Exception e)
        {
            if (level <= Level)
            {
                // Stack traces appear only when the threshold is DEBUG; under the default INFO, an
                // ERROR exception logs only its message.
                if (Level >= LogLevel.DEBUG)
                    log(level, string.Format("{0}\r\n{1}", e.Message, e.StackTrace));
                else
                    log(level, e.Message);
            }
        }

        public static void log(LogLevel level, string extraMessage, Exception e)
        {
            // Logs the context and the exception as two separate entries at the same level.
            log(level, extraMessage);
            log(level, e);
        }

        public static void debug(string message)
        {
            log(LogLevel.DEBUG, message);
        }

        public static void info(string message)
        {
            log(LogLevel.INFO, message);
        }

        public static void warn(string message)
        {
            log(LogLevel.WARN, message);
        }

        public static void error(string message)
        {
            log(LogLevel.ERROR, message);
        }

        public static void debug(string format, params object[] args)
        {
            log(LogLevel.DEBUG, format, args);
        }

        public static void info(string format, params object[] args)
        {
            log(LogLevel.INFO, format, args);
        }

        public static void warn(string format, params object[] args)
        {
            log(LogLevel.WARN, format, args);
        }

        public static void error(string format, params object[] args)
        {
            log(LogLevel.ERROR, format, args);
        }

        public static void debug(Exception e)
        {
            log(LogLevel.DEBUG, e);
        }

        public static void info(Exception e)
        {
            log(LogLevel.INFO, e);
        }

        public static void warn(Exception e)
        {
            log(LogLevel.WARN, e);
        }

        public static void error(Exception e)
        {
            log(LogLevel.ERROR, e);
        }

        public static void debug(string extraMessage, Exception e)
        {
            log(LogLevel.DEBUG, extraMessage, e);
        }

        public static void info(string extraMessage, Exception e)
        {
            log(LogLevel.INFO, extraMessage, e);
        }

        public static void warn(string extraMessage, Exception e)
        {
            log(LogLevel.WARN, extraMessage, e);
        }

        public static void error(string extraMessage, Exception e)
        {
            log(LogLevel.ERROR, extraMessage, e);
        }
    }
}
