/*
 * Builds a side-by-side list of one organizational unit's financial accounts and VAT types next to
 * the standard accounts and standard VAT types they link to. Read loads every standard entry into
 * a dictionary keyed by id. It then loads the unit's own entries, sorts them and turns each into a
 * row carrying the linked standard number and name. Both of those stay null when no link resolves,
 * and the record counts such rows as unmapped.
 */
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.SyncTool.Common;

namespace Qualara.SyncTool.Ai
{
    public sealed record StandardMappingRow(string Number, string Name, string? StandardNumber, string? StandardName);

    public sealed record StandardMapping(IReadOnlyList<StandardMappingRow> Accounts, IReadOnlyList<StandardMappingRow> VatTypes)
    {
        /// <summary>
        /// A row counts as unmapped only when its standard number is null, which is exactly when no
        /// standard entry was found for it.
        /// </summary>
        public int UnmappedAccounts => Accounts.Count(it => it.StandardNumber is null);
        public int UnmappedVatTypes => VatTypes.Count(it => it.StandardNumber is null);
    }

    public static class StandardChartMapping
    {
        public static StandardMapping Read(ModelController modelController, int ouId)
        {
            // ToDictionary throws if two standard entries share an id, so duplicate ids fail the
            // whole read.
            var standardAccounts = modelController.Resolve<IStandardAccountApiServiceClient>()
                .GetAllStandardAccounts(new GetAllStandardAccountsRequest()).UnwrapValue()
                .ToDictionary(it => it.Id);
            var standardVatTypes = modelController.Resolve<IStandardVatTypeApiServiceClient>()
                .GetAllStandardVatTypes(new GetAllStandardVatTypesRequest()).UnwrapValue()
                .ToDictionary(it => it.Id);

            // Deleted accounts are left out, so they never appear as unmapped.
            var financialAccounts = modelController.Resolve<IFinancialAccountApiServiceClient>()
                .GetFinancialAccounts(new GetFinancialAccountsRequest { OrganizationalUnitId = Optional.New(ouId) })
                .UnwrapValues()
                .Where(it => !it.IsDeleted)
                .OrderBy(it => it.Number)
                .Select(it =>
                {
                    // A row stays unmapped both when the account has no standard id and when its
                    // id is missing from the standard list.
                    StandardAccount? standard = it.StandardAccountId is int sId && standardAccounts.TryGetValue(sId, out var s) ? s : null;
                    return new StandardMappingRow(it.Number.ToString(), it.DisplayName, standard?.Number.ToString(), standard?.DisplayName);
                })
                .ToList();

            // VAT types are sorted by code with ordinal, case-insensitive comparison, so "a1" and
            // "A1" sort as equal.
            var vatTypes = modelController.Resolve<IVatTypeApiServiceClient>()
                .GetAllVatTypes(new GetAllVatTypesRequest { OrganizationalUnitId = Optional.ToOptional(ouId) }).UnwrapValue()
                .OrderBy(it => it.Code, StringComparer.OrdinalIgnoreCase)
                .Select(it =>
                {
                    StandardVatType? standard = it.StandardVatTypeId is int sId && standardVatTypes.TryGetValue(sId, out var s) ? s : null;
                    return new StandardMappingRow(it.Code, it.DisplayName, standard?.Code, standard?.DisplayName);
                })
                .ToList();

            return new StandardMapping(financialAccounts, vatTypes);
        }
    }
}
