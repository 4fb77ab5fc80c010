/*
 * Tells which sync action parameters name a journal, as either the stock or finance kind, and
 * lists the journals of that kind for the active session. List opens a token scope from the
 * session token and resolves the session's organizational unit id by display name. It then asks
 * the stock-draft or finance-draft service client for its drafts. It keeps only visible, named
 * entries whose unit is unset or equal to the session's unit.
 */
using System.Collections.Generic;
using System.Linq;
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Core.Contract.Tokens;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.Security.Web.ServiceClients;
using Qualara.SyncTool.Common;

namespace Qualara.SyncTool.Ai;

public static class MisaviaJournalLookup
{
    public const string StockKind = "stock";
    public const string FinanceKind = "finance";

    /// <summary>
    /// Matching is exact and case-sensitive on both names; any other action or parameter pair gives
    /// null.
    /// </summary>
    public static string? KindOfParameter(string actionName, string parameterName)
        => (actionName, parameterName) switch
        {
            ("Stock draft entries", "DraftIdentifier") => StockKind,
            ("Financial draft entries", "DraftIdentifier") => FinanceKind,
            ("Products", "StockDraft") => StockKind,
            ("Product Instances", "StockDraft") => StockKind,
            ("Breakdown products", "StockDraftSystemName") => StockKind,
            _ => null,
        };

    public static IReadOnlyList<JournalInfo>? List(ModelController mc, string kind)
    {
        try
        {
            // The scope is disposed when the try block ends, after the service calls have run.
            using var _ = TokenContext.BeginScope(mc.ActiveSessionInfo.Token);
            // Null when the session has no unit or no unit's DisplayName matches, which turns the
            // unit filter off.
            var ouId = ResolveCurrentOuId(mc);
            return kind switch
            {
                StockKind => StockJournals(mc, ouId),
                FinanceKind => FinanceJournals(mc, ouId),
                _ => null,
            };
        }
        catch
        {
            // Any failure, including a service error, returns null, just as an unknown kind does.
            return null;
        }
    }

    private static int? ResolveCurrentOuId(ModelController mc)
    {
        var ouName = mc.ActiveSessionInfo?.OrganizationalUnit;
        if (string.IsNullOrWhiteSpace(ouName))
            return null;

        return mc.Resolve<IOrganizationalUnitApiServiceClient>()
            .GetOrganizationalUnits(new GetOrganizationalUnitsRequest())
            .UnwrapValue()
            .FirstOrDefault(ou => ou.DisplayName == ouName)
            ?.Id;
    }

    /// <summary>
    /// The display name serves as both identifier and label, and the draft's Kind is carried as
    /// text.
    /// </summary>
    private static IReadOnlyList<JournalInfo> StockJournals(ModelController mc, int? ouId)
        => mc.Resolve<IStockDraftApiServiceClient>()
            .GetAllStockDraftsInfo(new GetAllStockDraftsInfoRequest())
            .UnwrapValue()
            .Select(d => d?.StockDraft)
            .Where(s => s != null && !s.IsHidden && !string.IsNullOrWhiteSpace(s!.DisplayName))
            .Where(s => ouId == null || s!.OrganizationalUnitId == null || s.OrganizationalUnitId.Value == ouId.Value)
            .Select(s => new JournalInfo(
                s!.DisplayName,
                s.DisplayName,
                s.OrganizationalUnitId?.ToString(),
                s.Kind.ToString(),
                s.Id))
            .ToList();

    /// <summary>
    /// Identifier is the key, and the label falls back to it: Identifier "K1" with a blank
    /// DisplayName gives label "K1".
    /// </summary>
    private static IReadOnlyList<JournalInfo> FinanceJournals(ModelController mc, int? ouId)
        => mc.Resolve<IDraftApiServiceClient>()
            .GetAllDrafts(new GetAllDraftsRequest())
            .UnwrapValue()
            .Where(d => d != null && !d.IsDeleted && !d.IsHidden && !string.IsNullOrWhiteSpace(d.Identifier))
            .Where(d => ouId == null || d.OrganizationalUnitId == null || d.OrganizationalUnitId.Value == ouId.Value)
            .Select(d => new JournalInfo(
                d.Identifier,
                string.IsNullOrWhiteSpace(d.DisplayName) ? d.Identifier : d.DisplayName,
                d.OrganizationalUnitId?.ToString(),
                null,
                d.Id))
            .ToList();
}
