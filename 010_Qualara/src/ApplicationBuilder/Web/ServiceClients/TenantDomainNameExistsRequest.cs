using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

///<summary>
/// Request to check if a pattern exists in the tenant domain names. Path can be '%pattern' or 'pattern' for partial search.
///</summary>
public class TenantDomainNameExistsRequest
    : IIsStringUniqueRequest, IHaveIdsToExcludeRequest
{
    /// <summary>
    /// Excludes the listed ids from the uniqueness check, so renaming a tenant does not collide
    /// with its own name.
    /// </summary>
    public Optional<List<int>> IdsToExclude
    {
        get;
        set;
    }
    public required string Pattern
    {
        get;
        set;
    }
}
