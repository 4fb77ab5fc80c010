/*
 * Request holding the required RequisitionId of one data-extraction requisition to fetch.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Communication.Web.ServiceClients;

public class GetExtractIncomingEmailMessageDataRequisitionRequest : IRequest
{
    public required int RequisitionId { get; set; }
}
