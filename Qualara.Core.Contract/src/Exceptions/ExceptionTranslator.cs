/*
 * Renders exceptions as diagnostic text. ToString writes an AggregateException's own header and
 * stack trace, then recurses into each inner exception. Other exceptions get Exception.ToString,
 * with extra lines for type-load and SEH exceptions. GetUnwrappedMessage instead gives a single
 * line chaining each type and message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;

namespace Qualara.Core.Contract.Exceptions
{
    public static class ExceptionTranslator
    {
        public static string ToExceptionTranslatorString(this Exception ex) =>
            ToString(ex);

        public static string ToString(Exception e)
        {
            var sb = new StringBuilder();
            // Aggregates bypass e.ToString(). Each inner exception is numbered and rendered
            // recursively, so nested aggregates are expanded too.
            if (e is AggregateException aggregateException)
            {
                sb.AppendFormat("{0}: {1}", aggregateException.GetType().FullName, aggregateException.Message);
                sb.AppendLine();
                sb.AppendLine(aggregateException.StackTrace);
                for (int i = 0; i < aggregateException.InnerExceptions.Count; i++)
                {
                    sb.AppendFormat("---> (Inner Exception #{0}) {1}{2}", i, ToString(aggregateException.InnerExceptions[i]), Environment.NewLine);
                }
                return sb.ToString();
            }

            sb.AppendLine(e.ToString());

            if (e is ReflectionTypeLoadException typeLoadException)
            {
                // Loader exceptions are rendered and then deduplicated by full text, so five
                // identical failures print count 5, unique 1, and one entry.
                var uniqueExceptions = new HashSet<string>(typeLoadException.LoaderExceptions.Select(ToString));
                sb.AppendFormat("LoaderException count: {0}, unique: {1}{2}", typeLoadException.LoaderExceptions.Length, uniqueExceptions.Count, Environment.NewLine);
                var i = 0;
                foreach (var ex in uniqueExceptions)
                {
                    sb.AppendFormat("---> (LoaderException #{0}) {1}{2}", i++, ex, Environment.NewLine);
                }
            }
            else if (e is SEHException seh)
            {
                // The error code is printed in hex, so 255 prints as FF.
                sb.AppendLine("ErrorCode: " + seh.ErrorCode.ToString("X"));
            }

            return sb.ToString();
        }

        public static string GetUnwrappedMessage(this Exception e)
        {
            var sb = new StringBuilder();
            var ex = e;
            // Follows InnerException only, so for an aggregate just its first inner exception
            // appears. The output looks like "System.InvalidOperationException: outer --->
            // System.IO.IOException: inner".
            while (ex != null)
            {
                if (sb.Length != 0) sb.Append(" ---> ");
                sb.Append(ex.GetType());
                sb.Append(": ");
                sb.Append(ex.Message);
                ex = ex.InnerException;
            }

            return sb.ToString();
        }
    }
}
