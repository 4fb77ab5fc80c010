/*
 * Plain exception type whose only constructor takes a message.
 */
using System;

namespace Qualara.Core.Exceptions
{
    public class AssemblyGetTypesException : Exception
    {
        public AssemblyGetTypesException(string message) : base(message)
        {
        }
    }
}
