/*
 * Request for all incoming email categories of one accounting metadata record.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Communication.Web.ServiceClients;

public class GetAllIncomingEmailCategoriesRequest : IRequest
{
	public required int AccountingMetadataRecordId { get; set; }
}
