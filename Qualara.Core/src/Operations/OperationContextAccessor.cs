/*
 * Instance-based access to OperationContext.Current, which falls back to the empty context.
 */
namespace Qualara.Core.Operations
{
    public class OperationContextAccessor : IOperationContextAccessor
    {
        public IOperationContext GetCurrent()
        {
            return OperationContext.Current;
        }
    }
}
