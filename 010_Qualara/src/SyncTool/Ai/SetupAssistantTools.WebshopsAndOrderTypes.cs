/*
 * Plans and applies setup changes: the payment-id mode on invoices, new webshops, new sales-order
 * types and the deletion of payment terms. Each public method reads the existing entities once,
 * trims and de-duplicates its input, and builds a list of skipped messages and a list of
 * PlannedChange items, each a description plus a deferred action. It then passes both lists to
 * ApplyFinanceFix together with dryRun. On a dry run it adds the current list of entities to the
 * message. PlanPaymentIdMode only adds to a list it is given and returns a report.
 */
using Qualara.Accounting.Web.ServiceClients;
using Qualara.ApplicationBuilder.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Tokens;
using Qualara.Financial.Web.ServiceClients;
using Qualara.WebShop.Web.ServiceClients;
using Qualara.Security.Web.ServiceClients;
using Qualara.SyncTool.Common;
using System.Collections.Concurrent;
using System.Globalization;
using System.Text.Json;

namespace Qualara.SyncTool.Ai;

public sealed partial class SetupAssistantTools : ISetupAssistantTools
{
    /// <returns>The current state of the setting, for the result sentence.</returns>
    private string PlanPaymentIdMode(
        int? wanted,
        List<PlannedChange> planned)
    {
        ISettingsApiServiceClient settings = _modelController.Resolve<ISettingsApiServiceClient>();
        // Fixed level whose value applies to every department that has no value of its own, as the
        // planned description states.
        LevelId defaultLevel = new() { Id = 1, TypeSystemName = "DefaultValues" };

        // A unit counts as the root when it has no parent; its LevelId is built from the unit id
        // with the "OrganizationalUnit" type.
        List<(string DisplayName, bool IsRoot, LevelId LevelId)> allOrganizations =
            _modelController.Resolve<IOrganizationalUnitApiServiceClient>()
                .GetOrganizationalUnits(new GetOrganizationalUnitsRequest()).UnwrapValue()
                .Select(it => (DisplayName: it.DisplayName, IsRoot: it.Parent is null,
                    LevelId: new LevelId { Id = it.Id, TypeSystemName = "OrganizationalUnit" })).ToList();

        // Only a value held on the level itself counts; an inherited one reads as null, the same as
        // no value.
        int? ReadMode(LevelId level) =>
            settings.GetSettingValues(new GetSettingValuesRequest { CategorySystemName = InvoiceSettings, SettingSystemNames = [PaymentIdMode], LevelId = level })
                .UnwrapValue()
                .FirstOrDefault(it => it.SystemName == PaymentIdMode && it.Level?.Id?.Id == level.Id && it.Level.Id.TypeSystemName == level.TypeSystemName)?.IntValue;

        // Groups the non-root units by their own value, with no value counted as 0, and is
        // computed before anything is planned. For example, two units with no value and one with 2
        // give "Describe(0) (2 afdeling(er)); Describe(2) (1 afdeling(er))".
        string report = string.Join("; ",
            allOrganizations
                .Where(it => !it.IsRoot)
                .GroupBy(it => ReadMode(it.LevelId) ?? 0)
                .Select(it => $"{DescribePaymentIdMode(it.Key)} ({it.Count()} afdeling(er))"));
        // With no wanted value, nothing is added to planned and only the report comes back.
        if (wanted is null)
        {
            return report;
        }

        // The default level counts as 1 when it holds no readable number, so a wanted value of 1
        // plans no change there.
        if (ReadMode(defaultLevel).GetValueOrDefault(1) != wanted.Value)
        {
            // The lambda captures defaultLevel and wanted, so the setting is written only when the
            // planned action is executed.
            planned.Add(new PlannedChange(
                "Betalings-id på fakturaer (standardværdi for alle afdelinger): → " +
                DescribePaymentIdMode(wanted.Value),
                () => settings.SetSettingValue(defaultLevel, InvoiceSettings, PaymentIdMode, wanted.Value)));
        }

        // Unlike the report, this loop includes the root unit as well.
        foreach ((string displayName, _, LevelId level) in allOrganizations)
        {
            // A unit with no value of its own inherits the default and needs no change. A unit
            // that already holds the wanted value is also skipped. For example, if wanted is 2, a
            // unit holding 1 gets a change "1 → 2", while a unit holding nothing gets none.
            if (ReadMode(level) is not { } legacy ||
                legacy == wanted.Value)
            {
                continue;
            }

            // Overwrites the unit's own value with the wanted one rather than removing it.
            planned.Add(new PlannedChange(
                $"{displayName}: betalings-id på fakturaer {DescribePaymentIdMode(legacy)} → " +
                DescribePaymentIdMode(wanted.Value),
                () => settings.SetSettingValue(level, InvoiceSettings, PaymentIdMode, wanted.Value)));
        }

        return report;
    }

    /// <summary>
    /// Creates the webshops that don't exist yet, in the person's own organisational unit.
    /// 
    /// A Shopify webshop is created with a placeholder Client ID and secret, which have to be
    /// corrected in Sapera afterwards.
    /// </summary>
    public FinanceFixResult CreateWebshops(
        IReadOnlyList<string> names,
        string kind,
        bool dryRun)
    {
        // Parsing ignores case after trimming, so " shopify" is accepted; any other text throws
        // before anything is read.
        if (!Enum.TryParse(kind.Trim(), true, out WebshopIntegrationKind integrationKind))
        {
            throw new ArgumentException($"kind must be 'Shopify' or 'WooCommerce', not '{kind}'.");
        }

        using IDisposable _ = TokenContext.BeginScope(_modelController.ActiveSessionInfo.Token);
        // New webshops go into the organisational unit of the active session.
        int organizationalUnitId = _modelController.ActiveSessionInfo.OrganizationalUnitId;
        IWebshopApiServiceClient client = _modelController.Resolve<IWebshopApiServiceClient>();

        // Snapshot taken once, before any creation; the name checks and the dry-run listing both
        // use it.
        List<Webshop> existing = client
            .GetWebshopPage(new GetWebshopPageRequest { Properties = WebshopProperties.None })
            .UnwrapValue().ToList();

        List<string> skipped = [];
        List<PlannedChange> planned = [];

        // Blank names are dropped, and repeats that differ only in case collapse to the first
        // spelling.
        foreach (string name in names
                     .Select(it => it.Trim()).Where(it => it.Length > 0)
                     .Distinct(StringComparer.OrdinalIgnoreCase))
        {
            if (existing.Any(it => string.Equals(it.Name, name, StringComparison.OrdinalIgnoreCase)))
            {
                skipped.Add($"Webshoppen '{name}' findes allerede.");
                continue;
            }

            // The command is built now but sent only when the planned action runs.
            CreateWebshopCommand command = new()
            {
                Name = name,
                IntegrationKind = integrationKind,
                IsAutoSync = false,
                OrganizationalUnitId = organizationalUnitId
            };

            if (integrationKind == WebshopIntegrationKind.Shopify)
            {
                // Shopify webshops get the DevDashboardApp connection mode, with the placeholder
                // as both Client ID and secret.
                command.ModelUpdates.Add(new ChangeShopifySettingsUpdate
                {
                    ConnectionMode = ShopifyConnectionMode.DevDashboardApp.ToOptional(),
                    ClientId = ShopifyPlaceholderCredential.ToOptional(),
                    ClientSecret = ShopifyPlaceholderCredential.ToOptional()
                });
            }

            planned.Add(new PlannedChange(
                integrationKind == WebshopIntegrationKind.Shopify
                    ? $"Opret Shopify-webshop '{name}' (ikke automatisk synkronisering; Client ID og " +
                    $"secret er pladsholderen \"{ShopifyPlaceholderCredential}\" og skal rettes i Sapera)"
                    : $"Opret {integrationKind}-webshop '{name}' (ikke automatisk synkronisering)",
                () => client.CreateWebshop(command).EnsureSuccess()));
        }

        // On a real run, the result from ApplyFinanceFix is returned unchanged.
        FinanceFixResult result = ApplyFinanceFix("Opret webshops", planned, skipped, dryRun);
        if (!dryRun)
        {
            return result;
        }

        // The list reflects the snapshot taken before this call, and reads "ingen" when there are
        // no webshops.
        string nowInList = existing.Count == 0
            ? "ingen"
            : string.Join(", ", existing.Select(it => $"{it.Name} ({it.IntegrationKind})"));
        return result with
        {
            Message = result.Message + " Webshops nu: " + nowInList +
                ". Forbindelsen (butikkens adresse og nøgler) sættes op i Sapera bagefter."
        };
    }

    /// <summary>
    /// Creates sales-order types.
    ///
    /// Only the system name and the display name are filled in from a request; the customer, the
    /// report and the text of a type are set on it in Sapera afterwards.
    /// </summary>
    public FinanceFixResult CreateSalesOrderTypes(
        IReadOnlyList<SalesOrderTypeChange> types,
        bool dryRun)
    {
        using IDisposable _ = TokenContext.BeginScope(_modelController.ActiveSessionInfo.Token);
        ISalesOrderTypeApiServiceClient client = _modelController.Resolve<ISalesOrderTypeApiServiceClient>();
        List<SalesOrderType> existing = client.GetSalesOrderTypes(new GetSalesOrderTypesRequest()).UnwrapValues().ToList();

        List<string> skipped = [];
        List<PlannedChange> planned = [];

        // De-duplicates on the trimmed system name, ignoring case. The first entry wins, so its
        // display name is the one used.
        foreach (SalesOrderTypeChange change in types.DistinctBy(
                     it => it.SystemName.Trim(), StringComparer.OrdinalIgnoreCase))
        {
            string systemName = change.SystemName.Trim();
            // A blank display name falls back to the system name.
            string displayName = string.IsNullOrWhiteSpace(change.DisplayName) ? systemName : change.DisplayName.Trim();
            // Empty system names are dropped silently and are not reported as skipped.
            if (systemName.Length == 0)
            {
                continue;
            }

            // An existing type is reported together with its own display name, which may differ
            // from the requested one.
            if (existing.FirstOrDefault(it => string.Equals(it.SystemName, systemName, StringComparison.OrdinalIgnoreCase)) is { } already)
            {
                skipped.Add($"Ordretypen '{systemName}' findes allerede ('{already.DisplayName}').");
                continue;
            }

            // Types created here are never made the default.
            CreateSalesOrderTypeCommand command = new()
            {
                SystemName = systemName,
                DisplayName = displayName,
                IsDefault = false
            };
            planned.Add(new PlannedChange(
                $"Opret ordretypen '{displayName}' ({systemName})",
                () => client.CreateSalesOrderType(command).EnsureSuccess()));
        }

        FinanceFixResult result = ApplyFinanceFix("Opret ordretyper", planned, skipped, dryRun);
        if (!dryRun)
        {
            return result;
        }

        // Unlike the webshop listing, an empty list gives an empty string here. Each entry reads
        // like "Standard (STD, standard)" when it is the default.
        string nowInList = string.Join(", ", existing.Select(it =>
            $"{it.DisplayName} ({it.SystemName}{(it.IsDefault ? ", standard" : "")})"));
        return result with
        {
            Message = result.Message + " Ordretyper nu: " + nowInList +
                ". Besked ved afsluttet, standardkunde, forkode og rapport sættes på typen i Sapera bagefter."
        };
    }

    /// <summary>Deletes payment terms outright. Ones the books already use are kept and say so.</summary>
    public FinanceFixResult DeletePaymentTerms(
        IReadOnlyList<string> identifiers,
        bool dryRun)
    {
        using IDisposable _ = TokenContext.BeginScope(_modelController.ActiveSessionInfo.Token);
        IPaymentTermApiServiceClient client =
            _modelController.Resolve<IPaymentTermApiServiceClient>();
        // The response is unwrapped twice: once for the list, and once for each payment term
        // inside it.
        List<PaymentTerm> all = client.GetPaymentTerms(new GetPaymentTermsRequest())
            .UnwrapValue().Select(it => it.UnwrapValue()).ToList();

        List<string> skipped = [];
        List<PlannedChange> planned = [];

        foreach (string identifier in identifiers
                     .Select(it => it.Trim()).Where(it => it.Length > 0)
                     .Distinct(StringComparer.OrdinalIgnoreCase))
        {
            // Identifiers are matched ignoring case; one that is not found is reported as skipped
            // instead of failing.
            PaymentTerm? term = all.FirstOrDefault(
                it => string.Equals(it.Identifier, identifier, StringComparison.OrdinalIgnoreCase));
            if (term is null)
            {
                skipped.Add($"Betalingsbetingelsen '{identifier}' findes ikke.");
                continue;
            }

            planned.Add(new PlannedChange(
                $"Slet betalingsbetingelsen '{term.Identifier}' ({term.DisplayName})",
                () =>
                {
                    // Only EntityInUse is turned into an exception naming the term; other result
                    // codes pass without a check here.
                    if (client.DeletePaymentTerm(new DeletePaymentTermCommand
                        {
                            PaymentTermId = term.Id
                        }).UnwrapValue()
                        == DeleteResultCode.EntityInUse)
                    {
                        throw new InvalidOperationException(
                            $"Betalingsbetingelsen '{term.Identifier}' er i brug og er ikke slettet.");
                    }
                }));
        }

        FinanceFixResult result = ApplyFinanceFix("Slet betalingsbetingelser", planned, skipped, dryRun);
        if (!dryRun)
        {
            return result;
        }

        // Built from the list read before any deletion, so on a dry run it shows the terms as they
        // stand.
        string nowInList = string.Join(", ", all.Select(it => $"{it.Identifier} ({it.DisplayName})"));
        return result with { Message = result.Message + " Betalingsbetingelser nu: " + nowInList + "." };
    }
}
