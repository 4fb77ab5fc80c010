/*
 * Reads and writes one customer's debtor override settings for an organizational unit. LoadAsync
 * makes a chain of lookups inside a single session callback and maps them into a DebtorSettings:
 * the current values plus choice lists for categories, terms, price types, currencies, stores and
 * accounts. SaveAsync compares a before and an after DebtorSettings and fills one
 * UpdateActorsDebtorCategoryCommand with only the dimensions that differ. OuAsync picks the unit
 * that both methods use, and SaveAsync reads that unit from the before snapshot, so that snapshot
 * should come from LoadAsync. ForNewCustomerAsync reuses the same mandatory-category setting and
 * category lookup.
 */
using Qualara.Accounting.Web.ServiceClients;
using Qualara.ApplicationBuilder.Web.ServiceClients;
using Qualara.Core.Contract;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response.Result;
using ExhaustiveMatching;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// Loads and saves the customer's debtor (AR) properties through the debtor category APIs,
/// scoped to an organizational unit.
/// </summary>
public sealed class CustomerDebtorSettings(RegisterAccess access)
{
    /// <summary>
    /// Each lookup below is awaited in turn inside one CallAsync callback, and the whole load runs
    /// under the nameof(LoadAsync) label.
    /// </summary>
    public async Task<DebtorSettings> LoadAsync(int customerId)
        => await access.Session.CallAsync<DebtorSettings>(async clients =>
        {
            var debtors = clients.Resolve<Qualara.Accounting.Web.ServiceClients.IDebtorCategoryApiServiceAsyncClient>();

            // The unit is resolved once and reused for the categories, the current override and
            // the accounts. It is also stored in the result so SaveAsync writes back to the same
            // unit.
            int ou = await OuAsync(clients);

            var categories = (await debtors.GetDebtorCategoriesForEditAsync(
                new GetDebtorCategoriesForEditRequest { OrganizationalUnitId = ou })).UnwrapValue();

            // Payment terms are requested without any unit filter, unlike the categories.
            var terms = (await clients.Resolve<Qualara.Accounting.Web.ServiceClients.IPaymentTermApiServiceAsyncClient>()
                .GetPaymentTermsAsync(new GetPaymentTermsRequest())).UnwrapValues();

            // Only price types of the Ordinal kind are requested.
            var priceTypes = (await clients.Resolve<Qualara.Inventory.Web.ServiceClients.ISalesPriceTypeApiServiceAsyncClient>()
                .GetSalesPriceTypesAsync(new Qualara.Inventory.Web.ServiceClients.GetSalesPriceTypesRequest
                {
                    Kinds = Optional.ToOptional<IList<Qualara.Inventory.Web.ServiceClients.SalesPriceTypeKind>>(
                        new List<Qualara.Inventory.Web.ServiceClients.SalesPriceTypeKind> { Qualara.Inventory.Web.ServiceClients.SalesPriceTypeKind.Ordinal })
                })).UnwrapValue();

            var currencies = (await clients.Resolve<Qualara.Accounting.Web.ServiceClients.ICurrencyApiServiceAsyncClient>()
                .GetCurrenciesAsync(new GetCurrenciesRequest())).UnwrapValues();

            // Stores come from the units accessible under the "OrganizationalUnit.Access"
            // permission. Archived entries and ids that are not positive are filtered out further
            // down.
            var stores = (await clients.Resolve<Qualara.Security.Web.ServiceClients.IOrganizationalUnitApiServiceAsyncClient>()
                .GetAccessibleOrganizationalUnitsAsync(new Qualara.Security.Web.ServiceClients.GetAccessibleOrganizationalUnitsRequest
                {
                    PermissionTypeSystemName = "OrganizationalUnit.Access"
                })).UnwrapValue();

            // GetValueOrDefault leaves current null when the customer has no override for this
            // unit. Every field read from it below then falls back to inheriting.
            var current = (await debtors.GetActorDebtorCategoryOverrideForEditAsync(
                new GetActorDebtorCategoryOverrideForEditRequest
                {
                    ActorId = customerId, OrganizationalUnitId = ou.ToOptional()
                })).UnwrapValue().GetValueOrDefault();

            // The mandatory-category setting is read at the register's own unit, not at ou, so
            // under metadata-level preferences the two can differ. A missing value or a null
            // BoolValue reads as false.
            var settingRequired = (await clients.Resolve<Qualara.ApplicationBuilder.Web.ServiceClients.ISettingsApiServiceAsyncClient>()
                .GetSettingValuesOnlyAsync(new GetSettingValuesOnlyRequest
                {
                    CategorySystemName = "FinancialRoot",
                    SettingSystemNames = ["ForceSelectDebtorCreditorCategory"],
                    LevelId = new LevelId { Id = access.OrganizationalUnitId, TypeSystemName = "OrganizationalUnit" }
                })).UnwrapValue().FirstOrDefault()?.BoolValue ?? false;

            var accounts = (await clients.Resolve<Qualara.Accounting.Web.ServiceClients.IFinancialAccountApiServiceAsyncClient>()
                .GetFinancialAccountsSetupAsync(new GetFinancialAccountsSetupRequest
                {
                    OrganizationalUnitIds = [ou]
                })).UnwrapValue();

            // Customer accounts are filtered to the metadata record of the unit, when it has one.
            int? metadata = accounts.OrganizationalUnitIdToMetadataRecord
                .FirstOrDefault(it => it.Key == ou).Value?.Id;
            // When the unit has no metadata record, accounts from every returned record are
            // merged. Disabled and deleted accounts are dropped, the rest are sorted by number and
            // labelled "number name", so number 3000 named Sales shows as "3000 Sales".
            var accountChoices = accounts.MetadataRecordIdToFinancialAccounts
                .Where(it => metadata is null || it.Key == metadata.GetValueOrDefault())
                .SelectMany(it => it.Value)
                .Where(it => it.IsEnabled && !it.IsDeleted)
                .OrderBy(it => it.Number)
                .Select(it => new PaymentTermChoice(it.Id, $"{it.Number} {it.DisplayName}")).ToList();

            // The resolved category's system name wins, then the override's category name. The
            // value is null when neither exists.
            string? categorySystemName = current?.Category?.SystemName ?? current?.CategoryOverride?.DebtorCategorySystemName;
            // cFin is null when no override exists. Every Inherit value below then defaults to
            // true and every explicit id to null.
            var cFin = current?.CategoryOverride;

            // Categories with a blank system name are dropped because there would be no name to
            // send back. A blank display name falls back to the system name, and a blank payment
            // term display name falls back to its Identifier.
            return new DebtorSettings(
                OrganizationalUnitId: ou,
                Category: categorySystemName,
                InheritPaymentTerm: cFin?.InheritPaymentTermFromCategory ?? true,
                PaymentTermId: cFin?.PaymentTermId,
                Categories: categories
                    .Where(it => !string.IsNullOrWhiteSpace(it.SystemName))
                    .Select(it => new DebtorChoice(it.SystemName, string.IsNullOrWhiteSpace(it.DisplayName) ? it.SystemName : it.DisplayName!, it.PaymentTermId))
                    .ToList(),
                PaymentTerms: terms
                    .Select(it => new PaymentTermChoice(it.Id, string.IsNullOrWhiteSpace(it.DisplayName) ? it.Identifier : it.DisplayName))
                    .ToList(),
                IsCategoryRequired: settingRequired)
            {
                // The three requirement fields and the eight flags go through Mode, so an unset or
                // unrecognised value becomes Inherit. Flags and Accounts always hold every listed
                // key, which lets SaveAsync compare key by key.
                InheritCreditLimit = cFin?.InheritCreditLimit ?? true,
                CreditLimit = cFin?.CreditLimit,
                InheritPriceType = cFin?.InheritDefaultSalesPriceTypeIdFromCategory ?? true,
                PriceTypeId = cFin?.DefaultSalesPriceTypeId,
                InheritCurrency = cFin?.InheritCurrencyFromCategory ?? true,
                CurrencyId = cFin?.CurrencyId,
                InheritStore = cFin?.InheritDefaultOrganizationalUnitIdFromCategory ?? true,
                StoreId = cFin?.DefaultOrganizationalUnitId,
                Stores = stores
                    .Where(it => !it.IsArchived && it.Id > 0)
                    .OrderBy(it => it.DisplayName)
                    .Select(it => new PaymentTermChoice(it.Id, it.DisplayName)).ToList(),
                ReferenceRequired = Mode(cFin?.IsCustomerReferenceRequired),
                ContactRequired = Mode(cFin?.IsContactPersonRequired),
                RequestorRequired = Mode(cFin?.IsRequestorRequired),

                Flags = new Dictionary<DebtorFlag, OverrideMode>
                {
                    [DebtorFlag.SupportEan] = Mode(cFin?.SupportEan),
                    [DebtorFlag.SupportPrint] = Mode(cFin?.SupportPrint),
                    [DebtorFlag.SupportEmail] = Mode(cFin?.SupportEmail),
                    [DebtorFlag.SupportPrintInvoice] = Mode(cFin?.SupportPrintInvoice),
                    [DebtorFlag.SupportInvoiceByEmail] = Mode(cFin?.SupportInvoiceByEmail),
                    [DebtorFlag.UseCostPrices] = Mode(cFin?.UseCostPrices),
                    [DebtorFlag.SuppressReminders] = Mode(cFin?.SuppressReminders),
                    [DebtorFlag.ForceBulkInvoicing] = Mode(cFin?.ShouldForceBulkInvoicing)
                },
                Accounts = new Dictionary<DebtorAccount, DebtorAccountChoice>
                {
                    [DebtorAccount.Sales] = new(cFin?.InheritSalesAccountFromCategory ?? true, cFin?.SalesAccountId),
                    [DebtorAccount.SalesWithoutVat] = new(cFin?.InheritSalesAccountWithoutVatFromCategory ?? true, cFin?.SalesAccountWithoutVatId),
                    [DebtorAccount.Discount] = new(cFin?.InheritDiscountAccountFromCategory ?? true, cFin?.DiscountAccountId),
                    [DebtorAccount.DiscountWithoutVat] = new(cFin?.InheritDiscountAccountWithoutVatFromCategory ?? true, cFin?.DiscountAccountWithoutVatId),
                    [DebtorAccount.ReminderFee] = new(cFin?.InheritReminderFeeAccountFromCategory ?? true, cFin?.ReminderFeeAccountId),
                    [DebtorAccount.ServiceSales] = new(cFin?.InheritServiceSalesAccountFromCategory ?? true, cFin?.ServiceSalesAccountId),
                    [DebtorAccount.ServiceSalesWithoutVat] = new(cFin?.InheritServiceSalesAccountWithoutVatFromCategory ?? true, cFin?.ServiceSalesAccountWithoutVatId)
                },
                AccountChoices = accountChoices,
                PriceTypes = priceTypes
                    .OrderBy(it => !it.IsSystem)
                    .Select(it => new PaymentTermChoice(it.Id, string.IsNullOrWhiteSpace(it.DisplayName) ? it.SystemName : it.DisplayName))
                    .ToList(),
                Currencies = currencies
                    .OrderByDescending(it => it.IsDefault)
                    .ThenBy(it => it.IsoCode)
                    .Select(it => new PaymentTermChoice(it.Id, it.IsoCode))
                    .ToList()
            };
        }, nameof(LoadAsync));

    /// <summary>
    /// Persists the debtor properties. Only the dimensions the operator changed are sent;
    /// nothing is sent when nothing changed.
    /// </summary>
    public async Task SaveAsync(int customerId, DebtorSettings before, DebtorSettings after)
    {
        // The command targets before.OrganizationalUnitId, the unit from loading, whatever after
        // holds.
        var command = new UpdateActorsDebtorCategoryCommand
        {
            ActorIds = [customerId],
            OrganizationalUnitId = before.OrganizationalUnitId
        };

        // This flag stays false unless some dimension differs. If it is still false at the end, no
        // service call is made.
        bool changed = false;

        // The category is compared by exact string. The new value, possibly null, is wrapped in an
        // Optional and sent.
        if (after.Category != before.Category)
        {
            command.DebtorCategorySystemName = new Optional<string> { Value = after.Category };
            changed = true;
        }
        // The inherit flag and the id are compared together and sent as one override. While
        // inheriting, the id is sent as null, so InheritPaymentTerm true with PaymentTermId 5
        // sends a null id. Changing only the id while inheriting still sends the override.
        if (after.InheritPaymentTerm != before.InheritPaymentTerm
            || after.PaymentTermId != before.PaymentTermId)
        {
            command.PaymentTerm = new PaymentTermOverrideMode
            {
                InheritPaymentTermFromCategory = after.InheritPaymentTerm,
                PaymentTermId = after.InheritPaymentTerm ? null : after.PaymentTermId
            }.ToOptional();
            changed = true;
        }
        // This follows the same pairing as the payment term: the credit limit is sent only when
        // not inheriting.
        if (after.InheritCreditLimit != before.InheritCreditLimit
            || after.CreditLimit != before.CreditLimit)
        {
            command.CreditLimit = new CreditLimitOverrideMode
            {
                InheritFromCategory = after.InheritCreditLimit,
                CreditLimit = after.InheritCreditLimit ? null : after.CreditLimit
            }.ToOptional();
            changed = true;
        }
        // The default price type id is likewise dropped to null whenever the price type is
        // inherited.
        if (after.InheritPriceType != before.InheritPriceType
            || after.PriceTypeId != before.PriceTypeId)
        {
            command.DefaultSalesPriceType = new DefaultSalesPriceTypeIdOverrideMode
            {
                InheritFromCategory = after.InheritPriceType,
                DefaultSalesPriceTypeId = after.InheritPriceType ? null : after.PriceTypeId
            }.ToOptional();
            changed = true;
        }
        // A requirement mode is sent unchanged whenever it differs, including a switch back to
        // Inherit.
        if (after.ReferenceRequired != before.ReferenceRequired)
        {
            command.IsCustomerReferenceRequired = after.ReferenceRequired.ToOptional();
            changed = true;
        }
        if (after.ContactRequired != before.ContactRequired)
        {
            command.IsContactPersonRequired = after.ContactRequired.ToOptional();
            changed = true;
        }
        if (after.RequestorRequired != before.RequestorRequired)
        {
            command.IsRequestorRequired = after.RequestorRequired.ToOptional();
            changed = true;
        }
        // The currency id is nulled while inheriting, like the other paired overrides.
        if (after.InheritCurrency != before.InheritCurrency || after.CurrencyId != before.CurrencyId)
        {
            command.Currency = new CurrencyOverrideMode
            {
                InheritFromCategory = after.InheritCurrency,
                CurrencyId = after.InheritCurrency ? null : after.CurrencyId
            }.ToOptional();
            changed = true;
        }
        // The store override carries its id in EntityId, which is nulled while inheriting.
        if (after.InheritStore != before.InheritStore || after.StoreId != before.StoreId)
        {
            command.DefaultOrganizationalUnit = new DefaultOrganizationalUnitOverride
            {
                InheritFromCategory = after.InheritStore,
                EntityId = after.InheritStore ? null : after.StoreId
            }.ToOptional();
            changed = true;
        }
        // A key missing from before counts as Inherit. So an after value of Inherit with no entry
        // in before is not sent, while any explicit value in that case is sent.
        foreach (var (flag, value) in after.Flags
            .Where(it => before.Flags.GetValueOrDefault(it.Key, OverrideMode.Inherit) != it.Value))
        {
            var optional = value.ToOptional();
            changed = true;
            switch (flag)
            {
                case DebtorFlag.SupportEan: command.SupportEan = optional; break;
                case DebtorFlag.SupportPrint: command.SupportPrint = optional; break;
                case DebtorFlag.SupportEmail: command.SupportEmail = optional; break;
                case DebtorFlag.SupportPrintInvoice: command.SupportPrintInvoice = optional; break;
                case DebtorFlag.SupportInvoiceByEmail: command.SupportInvoiceByEmail = optional; break;
                case DebtorFlag.UseCostPrices: command.UseCostPrices = optional; break;
                case DebtorFlag.SuppressReminders: command.SuppressReminders = optional; break;
                case DebtorFlag.ForceBulkInvoicing: command.ShouldForceBulkInvoicing = optional; break;
                // The switch covers all eight flags that LoadAsync fills. Any other enum value
                // makes ExhaustiveMatch.Failed throw, which aborts the save before anything is
                // sent.
                default: throw ExhaustiveMatch.Failed(flag);
            }
        }
        // A key missing from before is compared against the default of DebtorAccountChoice. An
        // after entry with no counterpart therefore counts as changed unless it equals that
        // default.
        foreach (var (account, choice) in after.Accounts
            .Where(it => before.Accounts.GetValueOrDefault(it.Key) != it.Value))
        {
            changed = true;
            // The generic account override is built before the switch. The reminder fee case
            // ignores it and builds its own type.
            var optional = new AccountOverrideMode
            {
                InheritFromCategory = choice.Inherit,
                AccountId = choice.Inherit ? null : choice.AccountId
            }.ToOptional();
            switch (account)
            {
                case DebtorAccount.Sales: command.SalesAccount = optional; break;
                case DebtorAccount.SalesWithoutVat: command.SalesAccountWithoutVat = optional; break;
                case DebtorAccount.Discount: command.DiscountAccount = optional; break;
                case DebtorAccount.DiscountWithoutVat: command.DiscountAccountWithoutVat = optional; break;
                case DebtorAccount.ServiceSales: command.ServiceSalesAccount = optional; break;
                case DebtorAccount.ServiceSalesWithoutVat: command.ServiceSalesAccountWithoutVat = optional; break;
                // Reminder fee has its own override mode type (inherit + account id).
                case DebtorAccount.ReminderFee:
                    command.ReminderFeeAccount = new ReminderFeeAccountOverrideMode
                    {
                        InheritFromCategory = choice.Inherit,
                        ReminderFeeAccountId = choice.Inherit ? null : choice.AccountId
                    }.ToOptional(); break;
                default: throw ExhaustiveMatch.Failed(account);
            }
        }

        // Nothing differs, so no session call is made.
        if (!changed) return;

        // The update is sent as a single call, and its unwrapped result is discarded.
        await access.Session.CallAsync<Qualara.Core.Contract.Api.Response.Result.Unit>(async clients =>
            (await clients.Resolve<Qualara.Accounting.Web.ServiceClients.IDebtorCategoryApiServiceAsyncClient>()
                .UpdateActorsDebtorCategoryAsync(command)).UnwrapValue(), nameof(SaveAsync));
    }

    /// <summary>
    /// Keeps an explicit choice; an unset or any other mode inherits.
    /// </summary>
    private static OverrideMode Mode(OverrideMode? mode)
        => mode is { } value && value > default(OverrideMode) && value < OverrideMode.Inherit ? value : OverrideMode.Inherit;

    /// <summary>
    /// Category choices for registering a new customer when selecting a debtor category is
    /// mandatory; otherwise not required and no choices.
    /// </summary>
    public async Task<(bool Required, IReadOnlyList<DebtorChoice> Categories)> ForNewCustomerAsync()
        => await access.Session.CallAsync(async clients =>
        {
            // This is the same setting lookup LoadAsync uses, read at the register's unit.
            var required = (await clients.Resolve<Qualara.ApplicationBuilder.Web.ServiceClients.ISettingsApiServiceAsyncClient>()
                .GetSettingValuesOnlyAsync(new GetSettingValuesOnlyRequest
                {
                    CategorySystemName = "FinancialRoot",
                    SettingSystemNames = ["ForceSelectDebtorCreditorCategory"],
                    LevelId = new LevelId { Id = access.OrganizationalUnitId, TypeSystemName = "OrganizationalUnit" }
                })).UnwrapValue().FirstOrDefault()?.BoolValue ?? false;

            // When selecting a category is not required, neither OuAsync nor the category request
            // runs.
            if (!required)
                return (false, (IReadOnlyList<DebtorChoice>)Array.Empty<DebtorChoice>());

            // OuAsync is awaited inside the request initializer, so the unit is resolved only on
            // the required path.
            var categories = (await clients.Resolve<Qualara.Accounting.Web.ServiceClients.IDebtorCategoryApiServiceAsyncClient>()
                .GetDebtorCategoriesForEditAsync(
                    new GetDebtorCategoriesForEditRequest { OrganizationalUnitId = await OuAsync(clients) })).UnwrapValue();
            // Filtering and labels match the category list in LoadAsync.
            return (true, (IReadOnlyList<DebtorChoice>)categories
                .Where(it => !string.IsNullOrWhiteSpace(it.SystemName))
                .Select(it => new DebtorChoice(it.SystemName, string.IsNullOrWhiteSpace(it.DisplayName) ? it.SystemName : it.DisplayName!, it.PaymentTermId))
                .ToList());
        }, nameof(ForNewCustomerAsync));

    /// <summary>
    /// The organizational unit the debtor settings are resolved and saved against: the root
    /// organizational unit of the register's accounting metadata record when "maintain debtor
    /// preferences on metadata level" is on, otherwise the store itself.
    /// </summary>
    private async Task<int> OuAsync(Core.Container.IAppContainer clients)
    {
        // The option counts as on only when the settings exist and the flag is exactly true.
        // Missing settings or a null flag fall to the store unit.
        bool metadataLevel = (await clients.Resolve<Qualara.Accounting.Web.ServiceClients.IAccountingGlobalSettingsApiServiceAsyncClient>()
            .GetAccountingGlobalSettingsAsync(new GetAccountingGlobalSettingsRequest()))
            .UnwrapValue().GetValueOrDefault()?.MaintainDebtorPreferencesOnMetadataLevel == true;

        // With the option off, the register's own unit is used and no metadata lookup happens.
        if (!metadataLevel) return access.OrganizationalUnitId;

        var metadata = (await clients.Resolve<Qualara.Accounting.Web.ServiceClients.IAccountingMetadataRecordApiServiceAsyncClient>()
            .GetAccountingMetadataRecordModelByOrganizationalUnitAsync(new GetAccountingMetadataRecordModelByOrganizationalUnitRequest
            {
                OrganizationalUnitId = access.OrganizationalUnitId.ToOptional()
            })).UnwrapValue().GetValueOrDefault();

        // Without a metadata record or a root unit, the register's unit is used. For example,
        // register unit 12 whose record has root 4 resolves to 4.
        return metadata?.RootOrganizationalUnitId ?? access.OrganizationalUnitId;
    }
}
