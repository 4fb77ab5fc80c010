/*
 * Returns the operation context for the current call.
 */
namespace Qualara.Core.Operations
{
	public interface IOperationContextAccessor
	{
		IOperationContext GetCurrent();
	}
}
