/*
 * Command creating a bulk operation that sets a new sender on the emails matched by a filter;
 * filter and new sender are required, the expected count is Optional.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.BulkOperations.Models;

namespace Qualara.Communication.Web.ServiceClients;

public class CreateSetSenderEmailBulkOperationCommand : ICommand
{
	public Optional<int> ExpectedCount { get; set; }

	public required BulkOperationFilter<EmailFilter> Filter { get; set; }

	public required EmailAndName NewSender { get; set; }
}
