/*
 * Loads a product's related offers and reads per-organizational-unit settings through the
 * session's service calls, and builds a sales-order header update from old and new text fields.
 * Each settings read sends one GetSettingValuesOnly request at the OrganizationalUnit level and
 * picks the entry whose SystemName matches, so a setting that is absent yields null or false
 * instead of an error. HeaderChange compares each field pair after passing both values through
 * Clean and returns an update only when at least one field differs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Qualara.ApplicationBuilder.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Financial.Web.ServiceClients;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.JalbeZa;

namespace Qualara.PointOfSale.OfflinePos.Orders;

public sealed partial class OrderEditing
{
    /// <summary>
    /// Requests the single product by id, loading only its RelatedProducts property, and turns each
    /// related product into a RelatedOffer sorted by Order.
    /// </summary>
    private Task<IReadOnlyList<RelatedOffer>> LoadRelatedOffersAsync(int productId) =>
        _session.CallAsync<IReadOnlyList<RelatedOffer>>(async clients =>
        {
            // UnwrapValue, FirstOrDefault and GetValueOrDefault together leave product null when
            // the id matches nothing.
            var product = (await clients.Resolve<IProductApiServiceAsyncClient>().GetProductsAsync(
                new GetProductsRequest
                {
                    Ids = Optional.ToOptional<IList<int>>(new List<int> { productId }),
                    PropertiesToLoad = Optional.ToOptional(ProductProperties.RelatedProducts)
                })).UnwrapValue().FirstOrDefault()?.GetValueOrDefault();

            // A missing product or a null RelatedProducts list gives an empty result rather than
            // failing.
            return (product?.RelatedProducts ?? new List<RelatedProduct>())
                .OrderBy(it => it.Order)
                .Select(it =>
                {
                    var item = it.ProductId;
                    var catalogEntry = it.VariantId;
                    var variantSuffix = it.Variant?.DisplayName;
                    // Example: product "Shirt" with variant "Red" gives "Shirt · Red"; with no
                    // variant name it gives "Shirt", or "#42" when the product itself is null.
                    var name = string.IsNullOrEmpty(variantSuffix)
                        ? it.Product?.DisplayName ?? $"#{it.ProductId}"
                        : $"{it.Product?.DisplayName} · {variantSuffix}";
                    // Quantity, scaling flag, price, price percent and auto-add flag pass through
                    // unchanged.
                    return new RelatedOffer(item, catalogEntry, name, it.Quantity,
                        it.ShouldScaleWithMainProductQuantity, it.Price, it.PricePercent, it.AddAutomatically);
                })
                .ToList();
        });

    /// <summary>
    /// Returns null when no field changed, so callers can tell there is nothing to send.
    /// </summary>
    private static ChangeSalesOrderModelUpdate? HeaderChange(
        string? oldSubject, string? subject,
        string? oldRequisitionNumber, string? requisitionNumber,
        string? oldCustomerReferenceNumber, string? customerReferenceNumber,
        string? oldPublicNote, string? publicNote,
        string? oldInternalNote, string? internalNote)
    {
        var changed = false;
        var change = new ChangeSalesOrderModelUpdate();

        // Captures change and changed, so each call can both fill a property and mark the update
        // as non-empty.
        void Set(string? old, string? value, Action<Optional<string>> set)
        {
            // Both sides go through Clean before comparing, so values that Clean makes equal count
            // as unchanged.
            if (Clean(old) == Clean(value))
            {
                return;
            }
            set(new Optional<string> { Value = Clean(value) });
            changed = true;
        }

        Set(oldSubject, subject, it => change.Subject = it);
        Set(oldRequisitionNumber, requisitionNumber, it => change.RequisitionNumber = it);
        Set(oldCustomerReferenceNumber, customerReferenceNumber, it => change.CustomerReferenceNumber = it);
        // The note values map to the PublicNoteSource and InternalNoteSource properties.
        Set(oldPublicNote, publicNote, it => change.PublicNoteSource = it);
        Set(oldInternalNote, internalNote, it => change.InternalNoteSource = it);

        return changed ? change : null;
    }

    /// <summary>
    /// Yields null when the default task type setting is missing or has no integer value.
    /// </summary>
    public async Task<int?> TaskTypeForNewOrderAsync(int organizationalUnitId)
    {
        var settings = await _session.CallAsync<List<SettingValueOnly>>(async clients =>
            (await clients.Resolve<ISettingsApiServiceAsyncClient>().GetSettingValuesOnlyAsync(
                new GetSettingValuesOnlyRequest
                {
                    CategorySystemName = SettingsCategory,
                    SettingSystemNames = new List<string> { DefaultTaskTypeSetting },
                    LevelId = new LevelId { Id = organizationalUnitId, TypeSystemName = "OrganizationalUnit" }
                })).UnwrapValue(), nameof(TaskTypeForNewOrderAsync));
        return settings.FirstOrDefault(it => it.SystemName == DefaultTaskTypeSetting)?.IntValue;
    }

    private async Task<bool> TaskTypeRequiredFromSettingsAsync(int organizationalUnitId)
    {
        var settings = await _session.CallAsync<List<SettingValueOnly>>(async clients =>
            (await clients.Resolve<ISettingsApiServiceAsyncClient>().GetSettingValuesOnlyAsync(
                new GetSettingValuesOnlyRequest
                {
                    CategorySystemName = SettingsCategory,
                    SettingSystemNames = new List<string> { TaskTypeRequiredSetting },
                    LevelId = new LevelId { Id = organizationalUnitId, TypeSystemName = "OrganizationalUnit" }
                })).UnwrapValue(), nameof(TaskTypeRequiredFromSettingsAsync));
        // Treats a missing setting or missing boolean value as false.
        return settings.FirstOrDefault(it => it.SystemName == TaskTypeRequiredSetting)?.BoolValue ?? false;
    }

    private async Task<OperatorAtCreation> OperatorAtCreationFromSettingsAsync(int organizationalUnitId)
    {
        // Asks for both operator settings in one request and resolves each by name from the
        // combined list.
        var settings = await _session.CallAsync<List<SettingValueOnly>>(async clients =>
            (await clients.Resolve<ISettingsApiServiceAsyncClient>().GetSettingValuesOnlyAsync(
                new GetSettingValuesOnlyRequest
                {
                    CategorySystemName = SettingsCategory,
                    SettingSystemNames = new List<string> { AskOperatorSetting, ForceOperatorSetting },
                    LevelId = new LevelId { Id = organizationalUnitId, TypeSystemName = "OrganizationalUnit" }
                })).UnwrapValue(), nameof(OperatorAtCreationFromSettingsAsync));
        var ask = settings.FirstOrDefault(it => it.SystemName == AskOperatorSetting)?.BoolValue ?? false;
        var force = settings.FirstOrDefault(it => it.SystemName == ForceOperatorSetting)?.BoolValue ?? false;
        // Each flag defaults to false on its own when its setting is absent.
        return new OperatorAtCreation(ask, force);
    }

    /// <summary>
    /// Same lookup as the typed helpers, but the caller chooses the category and setting name.
    /// </summary>
    public async Task<bool> BoolSettingAsync(string category, string systemName, int organizationalUnitId)
    {
        var settings = await _session.CallAsync<List<SettingValueOnly>>(async clients =>
            (await clients.Resolve<ISettingsApiServiceAsyncClient>().GetSettingValuesOnlyAsync(
                new GetSettingValuesOnlyRequest
                {
                    CategorySystemName = category,
                    SettingSystemNames = new List<string> { systemName },
                    LevelId = new LevelId { Id = organizationalUnitId, TypeSystemName = "OrganizationalUnit" }
                })).UnwrapValue(), nameof(BoolSettingAsync));
        // Matching on systemName ignores any other entries the service returns; no match gives
        // false.
        return settings.FirstOrDefault(it => it.SystemName == systemName)?.BoolValue ?? false;
    }
}
