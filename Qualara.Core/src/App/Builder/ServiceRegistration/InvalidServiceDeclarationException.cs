/*
 * Thrown when a service interface or one of its methods breaks the declaration rules checked
 * during registration, such as a missing service attribute or a wrong parameter shape. It provides
 * the usual exception constructors, including the serialization one.
 */
using System;
using System.Runtime.Serialization;

namespace Qualara.Core.App.Builder.ServiceRegistration
{
    [Serializable]
    public class InvalidServiceDeclarationException : Exception
    {
        public InvalidServiceDeclarationException()
        {
        }

        public InvalidServiceDeclarationException(string message)
            : base(message)
        {
        }

        public InvalidServiceDeclarationException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected InvalidServiceDeclarationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
