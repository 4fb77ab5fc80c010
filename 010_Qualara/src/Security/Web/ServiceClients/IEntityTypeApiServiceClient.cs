using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Security.Web.ServiceClients;

/// <summary>
/// API client for entity type.
/// </summary>
public interface IEntityTypeApiServiceClient
{
    /// <summary>
    /// Updated the entity type cache locally if has changed.
    /// </summary>
    [MustUseReturnValue]
    Response<Unit> UpdateEntityType(UpdateEntityTypeCommand command);
}
