/*
 * Command creating a bulk operation that schedules resends of the emails matched by a required
 * filter over EmailFilter, with an Optional expected count.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.BulkOperations.Models;

namespace Qualara.Communication.Web.ServiceClients;

public class CreateScheduleResendEmailBulkOperationCommand : ICommand
{
	public Optional<int> ExpectedCount { get; set; }

	public required BulkOperationFilter<EmailFilter> Filter { get; set; }
}
