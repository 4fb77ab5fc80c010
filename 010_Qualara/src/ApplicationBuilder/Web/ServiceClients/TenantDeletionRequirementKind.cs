namespace Qualara.ApplicationBuilder.Web.ServiceClients;

/// <summary>
/// Tenant deletion requirement kinds; the only member is 1, so zero matches none.
/// </summary>
public enum TenantDeletionRequirementKind
{
    FinancialEntriesOutdated = 1,
}
