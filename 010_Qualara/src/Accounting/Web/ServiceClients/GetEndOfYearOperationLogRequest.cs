using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients;

/// <summary>
/// Requests end of year operation log for the specified operation.
/// </summary>
public class GetEndOfYearOperationLogRequest : IRequest
{
    /// <summary>
    /// Required id of the operation whose log is returned.
    /// </summary>
    public required int OperationId { get; set; }
}
