/*
 * Requests several synchronization requisitions at once through the required list of ids.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Communication.Web.ServiceClients;

public class GetSynchronizeIncomingEmailsRequisitionsByIdsRequest : IRequest
{
    public required IList<int> RequisitionIds { get; set; }
}
