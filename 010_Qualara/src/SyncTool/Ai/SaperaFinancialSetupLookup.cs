using Qualara.Accounting.Web.ServiceClients;
using Qualara.Core.Contract.Tokens;
using Qualara.Security.Web.ServiceClients;
using Qualara.SyncTool.Common;
using System.Linq;

namespace Qualara.SyncTool.Ai;

/// <summary>
/// Resolves the session's default Customer / Supplier accounts from Accounting's
/// financial setup (default customer/supplier account numbers), resolved against
/// the session's organizational unit. Read-only.
///
/// resolution: session OrganizationalUnit (a display name, per ActiveSessionInfo)
///   -> OU id (Qualara.Security.Web OrganizationalUnit service, matched by DisplayName)
///   -> financial setup for that OU (Qualara.Accounting.Web).
/// </summary>
public static class SaperaFinancialSetupLookup
{
    /// <summary>
    /// Default account numbers for the session's OU, or null when undeterminable
    /// (no session OU, no financial setup, or call failure).
    /// </summary>
    public static (int? CustomerAccount, int? SupplierAccount)? GetDefaultActorAccounts(
        ModelController mc)
    {
        // Any exception from the token scope or either service call is swallowed here, so callers
        // only ever see null, never a failure.
        try
        {
            // Opened before the service calls and disposed at method exit, so both lookups run
            // under the session's token.
            using var scope = TokenContext.BeginScope(mc.ActiveSessionInfo.Token);
            var ouId = ResolveCurrentOuId(mc);
            if (ouId == null) return null;

            // GetValueOrDefault turns a missing setup into null, which the next check maps to the
            // "undeterminable" result.
            var setup = mc.Resolve<IFinancialSetupApiServiceClient>()
                .GetFinancialSetupByOrganizationUnit(
                    new GetFinancialSetupByOrganizationUnitRequest { OrganizationUnitId = ouId.Value })
                .UnwrapValue()
                .GetValueOrDefault();
            if (setup == null) return null;

            // In the financial setup numeric accounts are int
            // with <= 0 meaning not set. Normalize that to "no account configured".
            return (setup.DefaultCustomerAccountNumber <= 0 ? null : setup.DefaultCustomerAccountNumber,
                    setup.DefaultSupplierAccountNumber <= 0 ? null : setup.DefaultSupplierAccountNumber);
        }
        catch { return null; }
    }

    private static int? ResolveCurrentOuId(ModelController mc)
    {
        // The session carries a display name, not an id, so it must be matched against the full
        // unit list.
        var ouName = mc.ActiveSessionInfo?.OrganizationalUnit;
        if (string.IsNullOrWhiteSpace(ouName)) return null;
        var ous = mc.Resolve<IOrganizationalUnitApiServiceClient>()
            .GetOrganizationalUnits(new GetOrganizationalUnitsRequest())
            .UnwrapValue();
        // Matching is exact and case-sensitive; with duplicate display names the first unit
        // returned wins, and no match yields null.
        return ous?.FirstOrDefault(ou => ou.DisplayName == ouName)?.Id;
    }
}
