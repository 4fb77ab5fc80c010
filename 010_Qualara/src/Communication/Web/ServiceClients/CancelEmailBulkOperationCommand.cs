/*
 * Command naming, by its required id, the email bulk operation to cancel.
 */
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Communication.Web.ServiceClients;

public class CancelEmailBulkOperationCommand : ICommand
{
	public required int OperationId { get; set; }
}
