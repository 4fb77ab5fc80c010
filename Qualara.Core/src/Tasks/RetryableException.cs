/*
 * Thrown by a retried operation to ask for another attempt without an error log entry.
 */
using System;

namespace Qualara.Core.Tasks
{
    public class RetryableException : Exception
    {
        public RetryableException(string message) : base(message) { }
    }
}
