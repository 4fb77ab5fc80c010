using Qualara.Core;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Units;
using Qualara.Core.Contract.App;
using Qualara.Financial.Web.ServiceClients;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Qualara.ApplicationBuilder.Web.ServiceClients;
using ExhaustiveMatching;

using static Qualara.PointOfSale.OfflinePos.Store.Localization.Texts;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>A delivery method offered at checkout.</summary>
public sealed record ShippingChoice(int Id, string Name, bool IsDefault);

/// <summary>
/// Creates a Shipmondo shipment for an order and has its label printed.
/// </summary>
public sealed class Shipping(RegisterAccess access)
{
    private RegisterAccess _access = access;

    /// <summary>The settings category holding the Shipmondo credentials.</summary>
    private const string Category = "ShipmentLabelsCategory";

    /// <summary>True when Shipmondo has both the API user and the API key set.</summary>
    public async Task<bool> IsSetUpAsync()
    {
        return await _access.Session.CallAsync(async clients =>
        {
            var values = (await clients.Resolve<ISettingsApiServiceAsyncClient>().GetSettingValuesAsync(
                new GetSettingValuesRequest
                {
                    LevelId = new LevelId
                    {
                        Id = _access.OrganizationalUnitId,
                        TypeSystemName = "OrganizationalUnit"
                    },
                    CategorySystemName = Category,
                    SettingSystemNames =
                    [
                        "ShipmondoApiUser",
                        "ShipmondoApiKey"
                    ]
                })).UnwrapValue();

            // Both settings must come back with non-blank text; a blank or whitespace value, or a
            // setting that is not returned at all, makes the count fall short of 2 and the service
            // counts as not set up.
            return values.Count(it => !string.IsNullOrWhiteSpace(it.StringValue)) == 2;
        });
    }

    /// <summary>The organisation's undeleted delivery methods, the default first, then by name.</summary>
    public async Task<IReadOnlyList<ShippingChoice>> MethodsAsync()
    {
        return await _access.Session.CallAsync(async clients =>
        {
            var methods = (await clients.Resolve<IShippingApiServiceAsyncClient>().GetShippingMethodsAsync(
                new GetShippingMethodsRequest())).UnwrapValue();

            // Deleted methods are dropped; true sorts after false, so descending puts the default
            // first, and the rest follow by display name, ignoring case under the current culture.
            return methods
                .Where(it => !it.DeletedAt.HasValue)
                .OrderByDescending(it => it.IsDefault)
                .ThenBy(it => it.DisplayName, StringComparer.CurrentCultureIgnoreCase)
                .Select(it => new ShippingChoice(it.Id, it.DisplayName, it.IsDefault))
                .ToList();
        });
    }

    /// <summary>
    /// The weights of the units on the order's lines added up, in kilograms - what the parcel is
    /// estimated to weigh.
    /// </summary>
    public async Task<decimal> SuggestedWeightAsync(int salesOrderId)
    {
        return await _access.Session.CallAsync(async clients =>
        {
            var salesOrder = (await clients.Resolve<ISalesOrderApiServiceAsyncClient>().GetSalesOrderAsync(
                new GetSalesOrderRequest
                {
                    Id = salesOrderId,
                    PropertiesToLoad = SalesOrderProperties.SalesOrderItems.ToOptional()
                })).UnwrapValue().GetValueOrDefault();

            var total = 0m;

            // Items without inventory data or a product id are dropped, and each product is
            // fetched once and counted for every unit on its lines; two lines of one unit of the
            // same 500 g product add 1 kg. A missing order or an order with no items gives 0.
            foreach (var product in (salesOrder?.SalesOrderItems ?? new List<SalesOrderItem>())
                         .Where(it => it.InventoryItemData?.ProductId is not null)
                         .GroupBy(it => it.InventoryItemData.ProductId, it => it.Quantity))
            {
                var weight = (await clients.Resolve<IProductApiServiceAsyncClient>().GetProductAsync(
                        new GetProductRequest { Id = product.Key }))
                    .UnwrapValue().GetValueOrDefault()?.Weight;

                if (weight is not null)
                {
                    // Grams are divided by 1000 (750 g adds 0.75); every other unit is added as it
                    // stands, as if already kilograms. A product whose weight is not set adds
                    // nothing.
                    total += (weight.Unit == WeightUnit.Gram
                        ? weight.Value / 1000
                        : weight.Value) * product.Sum();
                }
            }

            return total;
        });
    }

    /// <summary>
    /// Sends the order to Shipmondo as a shipment; null on success, otherwise the reason it failed.
    /// </summary>
    public async Task<string?> CreateAsync(int salesOrderId, int methodId, decimal kilograms)
    {
        var result = await _access.Session.CallAsync(async clients =>
        {
            return (await clients.Resolve<IShippingApiServiceAsyncClient>().CreateShipmentAsync(
                new CreateShipmentCommand
                {
                    SaleOrderId = salesOrderId,
                    ShippingMethodId = methodId,
                    ShippingTotalWeight = Weight.Kg(kilograms)
                })).UnwrapValue();
        });

        // Every result kind is mapped to a localized message or null; a kind with no case here
        // throws, so a new kind must be added to this switch.
        return result.ResultKind switch
        {
            CreateShipmentResultKind.Success => null,
            CreateShipmentResultKind.SaleOrderNotFound => L("Ordren findes ikke længere i Sapera."),
            CreateShipmentResultKind.ShippingMethodNotFound => L("Fragtmetoden findes ikke længere i Sapera."),
            CreateShipmentResultKind.InvalidConfiguration
                => L("Shipmondo er ikke sat helt op i Sapera (API-bruger, nøgle og afsender)."),
            CreateShipmentResultKind.Failure => LF("Shipmondo afviste forsendelsen: {0}", result.Error ?? ""),
            _ => throw ExhaustiveMatch.Failed(result.ResultKind)
        };
    }

    /// <summary>
    /// Has Sapera print the shipping label of the order's shipment; null on success,
    /// otherwise the reason it failed.
    /// </summary>
    public async Task<string?> PrintLabelAsync(int salesOrderId, int agentProfileId)
    {
        var result = await _access.Session.CallAsync(async clients =>
        {
            return (await clients.Resolve<IShippingApiServiceAsyncClient>().PrintSaleOrderShippingLabelAsync(
                new PrintSaleOrderShippingLabelCommand
                {
                    SaleOrderId = salesOrderId,
                    AgentProfileId = agentProfileId
                })).UnwrapValue();
        });

        // As with creating, an unmapped result kind throws rather than passing as success.
        return result.ResultKind switch
        {
            PrintShippingLabelResultKind.Success => null,
            PrintShippingLabelResultKind.SaleOrderNotFound => L("Ordren findes ikke længere i Sapera."),
            PrintShippingLabelResultKind.MissingShipmentId
                => L("Ordren har ingen forsendelse endnu - opret den først."),
            PrintShippingLabelResultKind.InvalidConfiguration
                => L("Shipmondo er ikke sat helt op i Sapera (API-bruger, nøgle og afsender)."),
            _ => throw ExhaustiveMatch.Failed(result.ResultKind)
        };
    }

    /// <summary>
    /// The saved PDF bytes for the given label ids, one per label that has data.
    /// </summary>
    public async Task<IReadOnlyList<byte[]>> LabelsAsync(IReadOnlyList<int> labelIds)
    {
        return await _access.Session.CallAsync(async clients =>
        {
            var page = (await clients.Resolve<IShippingApiServiceAsyncClient>().GetShipmentLabelPageAsync(
                new GetShipmentLabelPageRequest
                {
                    ShipmentLabelIds = labelIds.ToOptional(),
                    Offset = 0,
                    Count = labelIds.Count
                })).UnwrapValue();

            // Labels whose data is null or empty are skipped, so the list can be shorter than the
            // ids asked for and its positions do not line up with them.
            return page.Entries
                .Where(it => it.Data is { Length: > 0 })
                .Select(it => it.Data!)
                .ToList();
        });
    }
}
