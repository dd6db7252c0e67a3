/*
 * Static log4net facade that sends every call to one logger named "FileLogger". Each writing
 * method checks the matching level before logging. Overloads that take a reporter prefix the text
 * through GetMsgWithReporter. The params overloads build the text with String.Format and then pass
 * it on to the plain overloads.
 */
using System;
using log4net;
using log4net.Config;

namespace Dormedor.Extensions
{
    public static class Logger
    {
        private static ILog m_Logger;

        /// <summary>
        /// Runs once before first use; XmlConfigurator.Configure() loads the log4net settings from
        /// the application configuration file.
        /// </summary>
        static Logger()
        {
            m_Logger = LogManager.GetLogger("FileLogger");
            XmlConfigurator.Configure();
        }

        #region Public properties

        /// <summary>
        /// Lets callers skip building costly debug text when debug logging is off.
        /// </summary>
        public static bool InDebug
        {
            get { return m_Logger.IsDebugEnabled; }
        }

        public static bool InInfo
        {
            get { return m_Logger.IsInfoEnabled; }
        }

        public static bool InWarning
        {
            get { return m_Logger.IsWarnEnabled; }
        }

        #endregion

        #region Public methods

        public static void Debug(string msg)
        {
            if (m_Logger.IsDebugEnabled)
                m_Logger.Debug(msg);
        }

        public static void Debug(object reporter, string msg)
        {
            if (m_Logger.IsDebugEnabled)
                m_Logger.Debug(GetMsgWithReporter(reporter, msg));
        }

        /// <summary>
        /// Checks the level before calling String.Format, so no formatting happens when debug is
        /// off. msg must be a valid format string for args, or String.Format throws
        /// FormatException.
        /// </summary>
        public static void Debug(object reporter, string msg, params object[] args)
        {
            if (m_Logger.IsDebugEnabled)
                Debug(reporter, String.Format(msg, args));
        }

        public static void DebugFormat(string msg, params object[] args)
        {
            if (m_Logger.IsDebugEnabled)
                Debug(String.Format(msg, args));
        }

        public static void Info(string msg)
        {
            if (m_Logger.IsInfoEnabled)
                m_Logger.Info(msg);
        }

        public static void Info(object reporter, string msg)
        {
            if (m_Logger.IsInfoEnabled)
                m_Logger.Info(GetMsgWithReporter(reporter, msg));
        }

        public static void Warning(string msg)
        {
            if (m_Logger.IsWarnEnabled)
                m_Logger.Warn(msg);
        }

        /// <summary>
        /// No level check here: String.Format runs first, and the two-argument overload then checks
        /// the level and adds the reporter prefix.
        /// </summary>
        public static void Warning(object reporter, string msg, params object[] pars)
        {
            Warning(reporter, String.Format(msg, pars));
        }

        public static void Warning(object reporter, string msg)
        {
            if (m_Logger.IsWarnEnabled)
                m_Logger.Warn(GetMsgWithReporter(reporter, msg));
        }

        public static void Error(string msg, Exception ex)
        {
            if (m_Logger.IsErrorEnabled)
                m_Logger.Error(msg, ex);
        }

        public static void Error(object reporter, string msg, Exception ex)
        {
            if (m_Logger.IsErrorEnabled)
                m_Logger.Error(GetMsgWithReporter(reporter, msg), ex);
        }

        /// <summary>
        /// Same order as the formatting Warning overload: the message is formatted first, then the
        /// three-argument Error overload checks the level.
        /// </summary>
        public static void Error(object reporter, string msg, Exception ex, params object[] pars)
        {
            Error(reporter, String.Format(msg, pars), ex);
        }

        public static void ErrorFormat(string msg, Exception ex, params object[] pars)
        {
            Error(String.Format(msg, pars), ex);
        }

        /// <summary>
        /// Prefixes the reporter's runtime type name. For example, an XmlPersister reporter with
        /// msg "saved" gives "[XmlPersister]: saved"; a null reporter leaves msg unchanged.
        /// </summary>
        private static string GetMsgWithReporter(object reporter, string msg)
        {
            string mgs = null;

            if (reporter != null)
            {
                mgs = String.Format("[{0}]: {1}", reporter.GetType().Name, msg);
            }
            else
            {
                mgs = msg;
            }

            return mgs;
        }

        #endregion
    }
}
