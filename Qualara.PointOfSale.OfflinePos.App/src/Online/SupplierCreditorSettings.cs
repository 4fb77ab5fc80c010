/*
 * Loads and saves a supplier's creditor-category settings through one session call each. LoadAsync
 * first resolves the organizational unit. With it, LoadAsync fetches that unit's creditor
 * categories, all payment terms, all currencies and the supplier's current override. It then
 * flattens them into one CreditorSettings snapshot with its choice lists. SaveAsync compares a
 * before and an after snapshot and sends one update command holding only the changed groups. The
 * unit for the save is taken from the before snapshot, so it targets the unit that was loaded.
 */
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.PointOfSale.OfflinePos.JalbeZa;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// Implements the creditor-settings use case using the existing SAPERA/accounting web services.
/// </summary>
public sealed class SupplierCreditorSettings(RegisterAccess access)
{
    /// <summary>
    /// Loads category, payment-term and currency catalogues and the supplier's effective overrides.
    /// </summary>
    public async Task<CreditorSettings> LoadAsync(int supplierId)
    {
        return await access.Session.CallAsync(async clients =>
        {
            var creditors = clients.Resolve<ICreditorCategoryApiServiceAsyncClient>();
            // The unit is resolved first because both the category catalogue and the override
            // lookup are keyed by it.
            var ou = await OuAsync(clients);
            var categories = (
                await creditors.GetCreditorCategoriesForEditAsync(new GetCreditorCategoriesForEditRequest
                {
                    OrganizationalUnitId = ou
                })).UnwrapValue();
            var terms = (
                await clients.Resolve<IPaymentTermApiServiceAsyncClient>()
                    .GetPaymentTermsAsync(new GetPaymentTermsRequest())).UnwrapValues();
            var currencies = (
                await clients.Resolve<ICurrencyApiServiceAsyncClient>()
                    .GetCurrenciesAsync(new GetCurrenciesRequest())).UnwrapValues();
            var currentResponse =
                await creditors.GetActorCreditorCategoryOverrideForEditAsync(new GetActorCreditorCategoryOverrideForEditRequest
                {
                    ActorId = supplierId,
                    OrganizationalUnitId = ou.ToOptional()
                });
            // A supplier with no override yields null here, so both inherit flags below default to
            // true and both ids to null.
            var current = currentResponse.UnwrapValue().GetValueOrDefault();
            var categoryOverride = current?.CategoryOverride;
            // Category prefers the resolved category's system name and falls back to the
            // override's. Categories without a system name are dropped. Blank display names fall
            // back to the system name, or for terms to Identifier. Currencies list the default
            // first, then sort by ISO code: for example, default CHF, then EUR, then USD.
            return new CreditorSettings(ou, current?.Category?.SystemName ?? categoryOverride?.CreditorCategorySystemName, categoryOverride?.InheritPaymentTermFromCategory ?? true, categoryOverride?.PaymentTermId, categoryOverride?.InheritCurrencyFromCategory ?? true, categoryOverride?.CurrencyId, categories.Where(it => !string.IsNullOrWhiteSpace(it.SystemName)).Select(it => new CreditorChoice(it.SystemName, string.IsNullOrWhiteSpace(it.DisplayName) ? it.SystemName : it.DisplayName)).ToList(), terms.Select(it => new PaymentTermChoice(it.Id, string.IsNullOrWhiteSpace(it.DisplayName) ? it.Identifier : it.DisplayName)).ToList(), currencies.OrderByDescending(it => it.IsDefault).ThenBy(it => it.IsoCode).Select(it => new PaymentTermChoice(it.Id, it.IsoCode)).ToList());
        }, nameof(LoadAsync));
    }
    /// <summary>
    /// Saves only the override fields that changed.
    /// </summary>
    public async Task SaveAsync(int supplierId, CreditorSettings before, CreditorSettings after)
    {
        var command = new UpdateActorsCreditorCategoryCommand { ActorIds = [supplierId], OrganizationalUnitId = before.OrganizationalUnitId };
        var changed = false;
        if (after.Category != before.Category)
        {
            // The new value is sent as is, including null when the category was cleared.
            command.CreditorCategorySystemName = new Optional<string> { Value = after.Category };
            changed = true;
        }
        if (after.InheritPaymentTerm != before.InheritPaymentTerm || after.PaymentTermId != before.PaymentTermId)
        {
            // While inheriting, the id is sent as null whatever after holds; for example, inherit
            // true with id 7 sends null.
            command.PaymentTerm = new PaymentTermOverrideMode { InheritPaymentTermFromCategory = after.InheritPaymentTerm, PaymentTermId = after.InheritPaymentTerm ? null : after.PaymentTermId }.ToOptional(); changed = true;
        }
        if (after.InheritCurrency != before.InheritCurrency || after.CurrencyId != before.CurrencyId) { command.Currency = new CurrencyOverrideMode { InheritFromCategory = after.InheritCurrency, CurrencyId = after.InheritCurrency ? null : after.CurrencyId }.ToOptional(); changed = true; }
        // Nothing changed, so no service call is made.
        if (!changed) return;
        await access.Session.CallAsync(async clients => (await clients.Resolve<ICreditorCategoryApiServiceAsyncClient>().UpdateActorsCreditorCategoryAsync(command)).UnwrapValue(), nameof(SaveAsync));
    }
    private async Task<int> OuAsync(Qualara.Core.Container.IAppContainer clients)
    {
        var settings = (await clients.Resolve<IAccountingGlobalSettingsApiServiceAsyncClient>().GetAccountingGlobalSettingsAsync(new GetAccountingGlobalSettingsRequest())).UnwrapValue().GetValueOrDefault();
        // A missing settings record counts as false, so the register's own unit is used.
        if (settings?.MaintainDebtorPreferencesOnMetadataLevel != true) return access.OrganizationalUnitId;
        var meta = await clients.Resolve<IAccountingMetadataRecordApiServiceAsyncClient>().GetAccountingMetadataRecordModelByOrganizationalUnitAsync(new GetAccountingMetadataRecordModelByOrganizationalUnitRequest { OrganizationalUnitId = access.OrganizationalUnitId.ToOptional() });
        // Uses the metadata record's root unit, falling back to the register's unit when no record
        // exists.
        return meta.UnwrapValue().GetValueOrDefault()?.RootOrganizationalUnitId ?? access.OrganizationalUnitId;
    }
}
