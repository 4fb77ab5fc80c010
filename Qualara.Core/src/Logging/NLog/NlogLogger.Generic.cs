/*
 * Logger whose name is taken from the type argument T, with any generic arity suffix removed.
 */
using System;
using Qualara.Core.Contract.Logging;

namespace Qualara.Core.Logging.NLog
{
    public class NlogLogger<T> : NlogLogger, ILog<T>
    {
        public NlogLogger()
            : base(() => global::NLog.LogManager.GetLogger(ComposeLoggerName(typeof(T))))
        {
        }

        /// <summary>
        /// For example, List&lt;int&gt; has the namespace "System.Collections.Generic" and the name
        /// "List`1", so the result is "System.Collections.Generic.List".
        /// </summary>
        private static string ComposeLoggerName(Type type)
        {
            var loggerName = type.Namespace + "." + type.Name;
            if (type.GetGenericArguments().Length > 0)
            {
                loggerName = loggerName.Remove(loggerName.LastIndexOf("`", StringComparison.InvariantCultureIgnoreCase));
            }

            return loggerName;
        }
    }
}
