using System;

namespace Qualara.Core.Exceptions
{
    /// <summary>
    ///     Used for expected business rule. Should be caught and shown as business friendly message to the user. It might be
    ///     possible that we don't need this exception but still it is meaningful to keep it to see the usage.
    /// </summary>
    public class ExpectedBusinessRuleException : InvalidOperationException
    {
        public ExpectedBusinessRuleException(string message) : base(message)
        {
        }
    }
}
