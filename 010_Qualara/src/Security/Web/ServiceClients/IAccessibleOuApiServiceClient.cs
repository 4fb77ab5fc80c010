using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Security.Web.ServiceClients;

/// <summary>
/// API client for accessible organizational unit.
/// </summary>
public interface IAccessibleOuApiServiceClient
{
    /// <summary>
    /// Resets the accessible organizational unit projections.
    /// </summary>
    [MustUseReturnValue]
    Response<Unit> ResetAccessibleOuProjections(ResetAccessibleOuProjectionsCommand command);
}
