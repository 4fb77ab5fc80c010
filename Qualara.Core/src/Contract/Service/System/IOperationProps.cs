
/*
 * Read-only flags for an operation: whether it needs authorization, whether it returns a stream or
 * an HTML page, and whether it allows an incomplete tenant.
 */
namespace Qualara.Core.Contract.Service.System
{
	public interface IOperationProps
	{
		bool RequiresAuthorization { get; }

		bool OperationReturnsStream { get; }

		bool OperationReturnsHtmlPage { get; }

		bool AllowsIncompleteTenant { get; }
	}
}
