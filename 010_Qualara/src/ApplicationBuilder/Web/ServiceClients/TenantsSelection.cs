using Qualara.Core.Contract.Api;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

///<summary>
/// A list of tenants.
///</summary>
public class TenantsSelection
{
    ///<summary>
    /// Indicates whether the selection is for all tenants. Then TenantDomainNames must not be used.
    ///</summary>
    public bool IsForAllTenants
    {
        get;
        set;
    }

    ///<summary>
    /// Ignored if IsForAllTenants is true, otherwise AtLeastOneTenant must be provided.
    ///</summary>
    public Optional<IReadOnlyList<String>> TenantDomainNames
    {
        // Required to hold at least one name whenever IsForAllTenants is false.
        get;
        set;
    }
}
