/*
 * Request fetching one bulk send-emails operation by its required id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Communication.Web.ServiceClients;

public class GetBulkSendEmailsOperationRequest : IRequest
{
	public required int Id { get; set; }
}
