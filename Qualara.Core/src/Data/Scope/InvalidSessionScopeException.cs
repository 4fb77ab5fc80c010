/*
 * Signals that a WriteSessionScope was created while a non-write scope owned the shared slot.
 */
using System;

namespace Qualara.Core.Data.Scope
{
    public class InvalidSessionScopeException : Exception
    {
        public InvalidSessionScopeException() : base() { }
    }
}
