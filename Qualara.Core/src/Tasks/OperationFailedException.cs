/*
 * Raised by TaskQueue's retry loops when every attempt has failed, with the last caught exception
 * as the inner exception.
 */
using System;
using System.Runtime.Serialization;

namespace Qualara.Core.Tasks
{
    [Serializable]
    public class OperationFailedException : Exception
    {
        public OperationFailedException() { }
        public OperationFailedException(string message) : base(message) { }
        public OperationFailedException(string message, Exception inner) : base(message, inner) { }

        /// <summary>
        /// Serialization constructor that rebuilds the exception from SerializationInfo.
        /// </summary>
        protected OperationFailedException(
            SerializationInfo info,
            StreamingContext context) : base(info, context) { }
    }
}
