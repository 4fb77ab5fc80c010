/*
 * Serializable exception with the standard constructor set. The protected constructor rebuilds the
 * exception from SerializationInfo during deserialization.
 */
using System;
using System.Runtime.Serialization;

namespace Qualara.Core.Exceptions
{
    [Serializable]
    public class BusinessException : Exception
    {
        public BusinessException() { }
        public BusinessException(string message) : base(message) { }
        public BusinessException(string message, Exception inner) : base(message, inner) { }

        protected BusinessException(SerializationInfo info, StreamingContext context) : base(info, context)
        { }
    }
}
