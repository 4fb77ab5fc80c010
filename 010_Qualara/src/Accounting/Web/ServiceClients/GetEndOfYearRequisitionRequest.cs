using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients;

/// <summary>
/// Get end of year requisition defails for specified id
/// </summary>
public class GetEndOfYearRequisitionRequest : IRequest
{
    /// <summary>
    /// Required id of the requisition whose details are returned.
    /// </summary>
    public required int RequisitionId { get; set; }
}
