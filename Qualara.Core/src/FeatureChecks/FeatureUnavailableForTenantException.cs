/*
 * Serializable exception with the standard constructor set. The protected constructor restores it
 * from SerializationInfo during deserialization.
 */
using System;
using System.Runtime.Serialization;

namespace Qualara.Core.FeatureChecks
{
    [Serializable]
    public class FeatureUnavailableForTenantException : Exception
    {
        public FeatureUnavailableForTenantException() { }
        public FeatureUnavailableForTenantException(string message) : base(message) { }
        public FeatureUnavailableForTenantException(string message, Exception inner) : base(message, inner) { }

        protected FeatureUnavailableForTenantException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }
    }
}
