using System.Text.Json;
using Qualara.SyncTool.Actions.ProductCategoriesImportAction;
using Qualara.SyncTool.Common;

namespace Qualara.SyncTool.Ai.SourceDb;

/// <summary>
/// One pattern in the import scripts that we can't interpret ourselves - a value we don't model, a structure we don't handle. The script still runs
/// (the importer skips what it can't use and logs a warning); this tells you it's something new rather than routine.
/// </summary>
public sealed record ImportRuleFinding(string Rule, string File, int Count, string Meaning, IReadOnlyList<string> Examples);

/// <summary>The service-client-backed <see cref="ISaperaSetupSource"/>. Reads what is there rather than throwing when a read fails -
/// the check the source feeds is an aid, and a source that can't be read is exactly what <see langword="null"/> means.</summary>
public sealed class SaperaSetupSource(ModelController modelController) : ISaperaSetupSource
{
    public string OrganizationalUnit => modelController.ActiveSessionInfo?.OrganizationalUnit;

    public IReadOnlyList<SaperaCategoryAccounts> ProductCategories()
    {
        // Any failure here, including a missing session or token, gives null rather than an empty
        // list, so callers can tell "unreadable" from "no categories".
        try
        {
            // The service clients are called inside this token scope; the scope ends when the
            // method returns or throws.
            using var scope = Qualara.Core.Contract.Tokens.TokenContext.BeginScope(modelController.ActiveSessionInfo.Token);
            var ouId = CurrentOuId();
            var categories = modelController.Resolve<Qualara.Inventory.Web.ServiceClients.IProductCategoryApiServiceClient>()
                                            .GetProductCategories(new Qualara.Inventory.Web.ServiceClients.GetProductCategoriesRequest()).UnwrapValue();
            // Each category gets its own account map for the active org unit; a category with no
            // override for that unit maps to an empty dictionary, not a missing one.
            return categories.Select(it => new SaperaCategoryAccounts(it.Identifier, it.DisplayName, Accounts(it, ouId))).ToList();
        }
        catch { return null; }
    }

    public IReadOnlySet<string> AccountNumbers()
    {
        var accounts = SaperaChartOfAccountsLookup.List(modelController, false, null).Item1;
        // A null list from the lookup passes through as null; duplicate numbers collapse into one
        // entry.
        return accounts?.Select(it => it.Number.ToString()).ToHashSet();
    }

    public (int? customerAccountId, int? supplierAccountId)? DefaultActorAccounts() =>
        SaperaFinancialSetupLookup.GetDefaultActorAccounts(modelController);

    // The accounts a category's properties for this org unit point at, by the property's own name.
    private static IReadOnlyDictionary<string, string> Accounts(Qualara.Inventory.Web.ServiceClients.ProductCategory category, int? ouId)
    {
        // Only a category with an overridable-property record for exactly this unit is read; with
        // no unit resolved, every category maps to an empty dictionary.
        if (ouId is null || category.OverridableProperties?.Any(it => it.OrganizationalUnitId == ouId.Value) != true)
            return new Dictionary<string, string>();
        var overrides = category.GetPropertiesRecordForOu(ouId.Value);
        return new Dictionary<string, string>
        {
            ["SalesAccountNumber"] = Number(overrides.SalesAccountNumber),
            ["SalesAccountWithoutVatNumber"] = Number(overrides.SalesAccountWithoutVatNumber),
            ["CostOfSalesAccountNumber"] = Number(overrides.CostOfSalesAccountNumber),
            ["DiscountAccountNumber"] = Number(overrides.DiscountAccountNumber),
            ["AdditionStockAccountNumber"] = Number(overrides.AdditionStockAccountNumber),
            ["SubstractionStockAccountNumber"] = Number(overrides.SubstractionStockAccountNumber),
            ["UsedSalesAccountNumber"] = Number(overrides.UsedSalesAccountNumber),
        };
    }

    /// <summary>
    /// Only values from 1 to 999999998 become text; null, zero, negatives and 999999999 come out as
    /// null, so 4010 gives "4010" and 0 gives null.
    /// </summary>
    private static string Number(int? account) => account is > 0 and < 999999999 ? account.Value.ToString() : null;

    private int? CurrentOuId()
    {
        var name = OrganizationalUnit;
        if (string.IsNullOrWhiteSpace(name))
            return null;
        var organizationalUnits = modelController.Resolve<Qualara.Security.Web.ServiceClients.IOrganizationalUnitApiServiceClient>()
                                                  .GetOrganizationalUnits(new Qualara.Security.Web.ServiceClients.GetOrganizationalUnitsRequest()).UnwrapValue();
        // The unit is matched by exact, case-sensitive display name; with duplicate names the
        // first match wins, and no match gives null.
        return organizationalUnits.FirstOrDefault(it => it.DisplayName == name)?.Id;
    }
}
