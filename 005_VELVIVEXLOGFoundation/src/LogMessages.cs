/*
 * Forwards every static logging call to one implementation instance, which the static constructor
 * loads from the implementation assembly by class name. Each public method passes that instance to
 * CheckServices, then calls LogErrorImpl or ExceptionImpl directly, so the stack depth between the
 * caller and the entry is the same for all of them. The Report variants prefix a fixed text, and
 * two of them throw after logging.
 */
using System;
using System.Runtime.CompilerServices;

namespace VELVIVEX.LOG.Foundation
{
    /// <summary>
    /// The kind of a log entry.
    /// </summary>
    public enum MessageType
    {
        MessageError,
        MessageException,
        MessageImmediate,
        MessageTabularData
    }

    /// <summary>
    ///     LogMessages abstract class (a singleton) writes errors and exceptions to the log.
    /// </summary>
    public abstract class LogMessages : Services
    {
        #region Methods
        protected abstract void LogErrorImpl(string message);

        protected abstract void ExceptionImpl(System.Exception e, string message);
        #endregion

        static LogMessages()
        {
            // The as-cast gives null if the loaded object is not a LogMessages.
            logmessageDomainServices = LoadAssembly("LOG.Foundation.Implementation", ".dll", @"VELVIVEX.LOG.Foundation.Implementation.LogMessage", true) as LogMessages;
        }

        // NoInlining keeps the frames that the log entry counts back to find its caller.
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void LogError(string message)
        {
            CheckServices(logmessageDomainServices);
            (logmessageDomainServices as LogMessages).LogErrorImpl(message);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Exception(System.Exception e)
        {
            // A null message makes ExceptionImpl log the exception's own message alone.
            CheckServices(logmessageDomainServices);
            (logmessageDomainServices as LogMessages).ExceptionImpl(e, null);
        }

        /// <summary>
        ///     message goes before the exception's own message.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Exception(System.Exception e, string message)
        {
            CheckServices(logmessageDomainServices);
            (logmessageDomainServices as LogMessages).ExceptionImpl(e, message);
        }

        /// <summary>
        /// Example: "banner" logs "Null Object: banner"; nothing is thrown.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ReportNullObject(string objectName)
        {
            CheckServices(logmessageDomainServices);
            (logmessageDomainServices as LogMessages).LogErrorImpl(NullObject + objectName);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ReportNullObjectAndThrowException(string objectName)
        {
            CheckServices(logmessageDomainServices);
            (logmessageDomainServices as LogMessages).LogErrorImpl(NullObject + objectName);
            // The exception carries the same text that was logged.
            throw new NullReferenceException(NullObject + objectName);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ReportNullArgumentAndThrowException(string argumentName)
        {
            CheckServices(logmessageDomainServices);
            (logmessageDomainServices as LogMessages).LogErrorImpl(NullParameters + argumentName);
            // The log line has the NullParameters prefix, but the exception holds only the
            // argument name as ParamName.
            throw new ArgumentNullException(argumentName);
        }

        /// <summary>
        /// Prefix shared by both null-object reports.
        /// </summary>
        private const string NullObject = "Null Object: ";
    }
}
