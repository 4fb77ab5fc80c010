using System;

namespace Qualara.Core.Exceptions
{
    /// <summary>
    /// Wraps the throw so callers can raise an ArgumentException through a method call.
    /// </summary>
    public static class ThrowHelper
    {
        /// <summary>
        ///     Use this when encountering an unexpected error and cannot throw a native exception
        /// </summary>
        public static void ThrowArgumentException(string message)
        {
            throw new ArgumentException(message);
        }
    }
}
