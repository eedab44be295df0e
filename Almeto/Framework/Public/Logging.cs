/*
 * Writes log lines from every FrameworkLogger instance into one shared append-mode file beside the
 * assembly. Each line carries local time, managed thread id, level name, trace source and owner.
 * Instances only hold the source and owner labels, while the writer and its lock are static, so
 * all instances share one stream opened on the first write. Format falls back to appending the
 * arguments when the format string does not fit them. Enter pairs an entry line with an exit line
 * written when its result is disposed. DevNull has empty bodies, returning null from Enter and Get
 * and itself from Clone.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;

namespace Almeto.Framework.Public
{
    /// <summary>
    /// Log levels. The parts were written against several naming schemes; every name they use is
    /// kept, grouped by severity.
    /// </summary>
    public enum LogLevel
    {
        // detail
        FINEST, FINE, TRACE, V, DEBUG, Debug, LOG_DEBUG, PRIORITY_4,
        // information
        INFO, Info, INFORM, MEDIUM, NONE, Confirm,
        // warnings
        W, Warning, HIGH,
        // errors
        ERROR, Error, LOG_ERROR, kError, SEVERE, CRITICAL, PRIORITY_0
    }

    public interface IFrameworkLogger
    {
        void LogEnter(string method);
        void LogEnter(string method, string format, params object[] args);
        void LogExit(string method);
        void LogExit(string method, object result);
        void Log(string msg);
        void Log(string msg, LogLevel level);
        void Log(string format, LogLevel level, params object[] args);
        void Log(Exception ex);
        void Log(string msg, Exception ex);
        /// <summary> Logs the entry now and the exit when the result is disposed. </summary>
        IDisposable Enter(string method);
        /// <summary> A logger for another object that writes where this one writes. </summary>
        IFrameworkLogger Clone(object logee);
    }

    /// <summary>
    /// Traces the calls of a framework-facing interface.
    /// </summary>
    public interface IInterfaceLogger
    {
        void LogMethodInfo(MethodBase method, params object[] args);
        void LogMethodReturn(MethodBase method, object result);
    }

    /// <summary>
    /// Writes every part's log lines to one file, Almeto.log beside the program.
    /// </summary>
    public class FrameworkLogger : IFrameworkLogger, IInterfaceLogger
    {
        /// <summary> Levels of the older logging interface. </summary>
        public enum Level
        {
            LOG_ERROR,
            LOG_INFO
        }

        public const string LogFileName = "Almeto.log";

        /// <summary>
        /// Shared by all instances: guards the lazy opening of writer_ and each write, so lines
        /// from different threads never interleave.
        /// </summary>
        private static readonly object lock_ = new object();
        /// <summary>
        /// Stays null until a Write opens it. If opening throws IOException it stays null and the
        /// next Write tries again.
        /// </summary>
        private static TextWriter writer_;

        private string traceSource_;
        private string owner_;

        /// <summary>
        /// The trace source is "Almeto". The owner label comes from Describe.
        /// </summary>
        public FrameworkLogger(object owner) : this("Almeto", Describe(owner))
        {
        }

        public FrameworkLogger(string traceSource, string owner)
        {
            traceSource_ = traceSource;
            owner_ = owner;
        }

        public static FrameworkLogger Create(string traceSource, string owner)
        {
            return new FrameworkLogger(traceSource, owner);
        }

        /// <summary> Full path of the log file. </summary>
        public static string LogFilePath
        {
            // The folder is that of the assembly holding FrameworkLogger, not the current
            // directory.
            get { return Path.Combine(Path.GetDirectoryName(typeof(FrameworkLogger).Assembly.Location), LogFileName); }
        }

        private static string Describe(object owner)
        {
            if (owner == null)
            {
                return "null";
            }
            // Example: "Setup" gives owner "Setup", a PersistentDataStore gives
            // "Almeto.Framework.Public.PersistentDataStore", and null gives "null".
            return owner as string ?? owner.GetType().FullName;
        }

        private void Write(string level, string text)
        {
            // Built outside the lock so formatting does not hold up other threads. The level is
            // left-aligned to eight characters, so "INFO" is padded to "INFO    ".
            string line = string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2,-8} {3} {4}: {5}",
                DateTime.Now, Thread.CurrentThread.ManagedThreadId, level, traceSource_, owner_, text);
            lock (lock_)
            {
                try
                {
                    if (writer_ == null)
                    {
                        // Appends to an existing file. AutoFlush puts each line in the file as
                        // soon as it is written.
                        writer_ = TextWriter.Synchronized(new StreamWriter(LogFilePath, true) { AutoFlush = true });
                    }
                    writer_.WriteLine(line);
                }
                catch (IOException)
                {
                    // a log that cannot be written must not stop the program
                }
            }
        }

        private static string Format(string format, object[] args)
        {
            // With no arguments the text is returned untouched, so a message holding braces such
            // as "{x}" is not passed to string.Format.
            if (args == null || args.Length == 0)
            {
                return format;
            }
            try
            {
                return string.Format(format, args);
            }
            catch (FormatException)
            {
                // Example: format "a {1}" with the single argument 5 throws FormatException and
                // yields "a {1} 5". A null argument becomes an empty string.
                return format + " " + string.Join(", ", Array.ConvertAll(args, a => Convert.ToString(a)));
            }
        }

        public void LogEnter(string method)
        {
            Write("ENTER", method);
        }

        public void LogEnter(string method, string format, params object[] args)
        {
            Write("ENTER", method + " " + Format(format, args));
        }

        public void LogExit(string method)
        {
            Write("EXIT", method);
        }

        public void LogExit(string method, object result)
        {
            // The result is concatenated, so a null result leaves "method -> " with nothing after
            // it.
            Write("EXIT", method + " -> " + result);
        }

        public void Log(string msg)
        {
            Write(LogLevel.INFO.ToString(), msg);
        }

        public void Log(string msg, LogLevel level)
        {
            // The enum name itself is written, so LogLevel.W and LogLevel.Warning show as
            // different words in the file.
            Write(level.ToString(), msg);
        }

        public void Log(string format, LogLevel level, params object[] args)
        {
            Write(level.ToString(), Format(format, args));
        }

        /// <summary>
        /// Takes the older Level enum. It is not part of IFrameworkLogger, so it can only be called
        /// through a FrameworkLogger reference.
        /// </summary>
        public void Log(string msg, Level level)
        {
            Write(level.ToString(), msg);
        }

        public void Log(Exception ex)
        {
            Write(LogLevel.ERROR.ToString(), ex.ToString());
        }

        public void Log(string msg, Exception ex)
        {
            // Appends the exception's ToString, with its type, message and stack trace, at ERROR
            // level.
            Write(LogLevel.ERROR.ToString(), msg + ": " + ex);
        }

        public IDisposable Enter(string method)
        {
            LogEnter(method);
            // The exit line is written only when the caller disposes the result, usually through a
            // using block. Disposing it twice writes two exit lines.
            return new ExitOnDispose(this, method);
        }

        public IFrameworkLogger Clone(object logee)
        {
            // Keeps this logger's trace source and takes the owner from logee. It writes to the
            // same file because the writer is static.
            return new FrameworkLogger(traceSource_, Describe(logee));
        }

        public void LogMethodInfo(MethodBase method, params object[] args)
        {
            // A null args array is logged as empty parentheses.
            Write("CALL", method.DeclaringType.Name + "." + method.Name + "(" + string.Join(", ", Array.ConvertAll(args ?? new object[0], a => Convert.ToString(a))) + ")");
        }

        public void LogMethodReturn(MethodBase method, object result)
        {
            Write("RETURN", method.DeclaringType.Name + "." + method.Name + " -> " + result);
        }

        private class ExitOnDispose : IDisposable
        {
            private FrameworkLogger logger_;
            private string method_;

            public ExitOnDispose(FrameworkLogger logger, string method)
            {
                logger_ = logger;
                method_ = method;
            }

            public void Dispose()
            {
                logger_.LogExit(method_);
            }
        }
    }

    /// <summary>
    /// Does nothing: the default logger, store and senders until the framework injects real ones.
    /// </summary>
    public class DevNull : IFrameworkLogger, IPersistentDataStore2
    {
        public static readonly DevNull Instance = new DevNull();
        /// <summary>
        /// Both handlers ignore the message. The reply handler returns null, which callers read as
        /// no answer.
        /// </summary>
        public static readonly GenericMessage.Handler MessageHandler = delegate(GenericMessage msg) { };
        public static readonly GenericMessage.HandlerWithReply MessageHandlerWithReply = delegate(GenericMessage msg) { return null; };

        public void LogEnter(string method) { }
        public void LogEnter(string method, string format, params object[] args) { }
        public void LogExit(string method) { }
        public void LogExit(string method, object result) { }
        public void Log(string msg) { }
        public void Log(string msg, LogLevel level) { }
        public void Log(string format, LogLevel level, params object[] args) { }
        public void Log(Exception ex) { }
        public void Log(string msg, Exception ex) { }
        /// <summary>
        /// Returns null. A using statement over a null resource skips Dispose, so callers that wrap
        /// Enter in using still run.
        /// </summary>
        public IDisposable Enter(string method) { return null; }
        public IFrameworkLogger Clone(object logee) { return this; }
        public object Get(PDSRootKey root, string key) { return null; }
    }
}
