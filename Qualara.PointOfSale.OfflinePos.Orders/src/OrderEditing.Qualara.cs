/*
 * Looks up users, stock locations, unsold instances and field reactions for order editing, and
 * holds display names for order and quote states plus a lookup for action codes. Every server call
 * goes through _session.CallAsync, which hands the lambda a client set to resolve service clients
 * from. Several results go through CachedAsync under string keys. The full user list is also kept
 * in _allUsers, which UserNameAsync reads before it asks the server for a single user. An offline
 * failure and a refusal are handled differently, so only a refusal is remembered.
 */
using System.Linq;
using Qualara.Core.Container;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.App;
using Qualara.Financial.Web.ServiceClients;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Qualara.Security.Web.ServiceClients;

namespace Qualara.PointOfSale.OfflinePos.Orders;

public sealed partial class OrderEditing
{
    /// <summary>Alle brugere, navngivet, huskes for hele appens levetid.</summary>
    public async Task<IReadOnlyList<OrderUser>> AllUsersAsync()
    {
        // A stored list is returned as is, including the empty list stored after a refusal, so a
        // refused lookup is not repeated.
        if (_allUsers != null)
        {
            return _allUsers;
        }

        try
        {
            // The paging result goes through CachedAsync under the key "allusers" and is also
            // stored in _allUsers below.
            var result = await CachedAsync("allusers", async () => await _session.CallAsync(async clients =>
            {
                var users = new List<OrderUser>();
                var offset = 0;

                IList<User> page;
                // Pages are fetched until one comes back shorter than UserPageSize. With a size of
                // 100 and 237 users, pages of 100, 100 and 37 end the loop after three calls. When
                // the total is an exact multiple, one extra call returns an empty page.
                do
                {
                    page = (await clients.Resolve<IUserApiServiceAsyncClient>().GetUserPageAsync(new GetUserPageRequest
                    {
                        Offset = offset,
                        Count = UserPageSize,
                        IncludeDisabled = true.ToOptional(),
                        FilterByAccessibleOrganizationalUnits = true.ToOptional()
                    })).UnwrapValue().Entries;
                    // Entries with an Id of zero or below are dropped.
                    users.AddRange(page.Where(it => it.Id > 0).Select(it => new OrderUser(it.Id, it.DisplayName)));
                    // The offset moves by the raw page count, not by the filtered count, so
                    // dropped entries do not shift the paging.
                    offset += page.Count;
                }
                while (page.Count >= UserPageSize);

                // Names are sorted by the current culture, ignoring case.
                return (IReadOnlyList<OrderUser>)users.OrderBy(it => it.Name, StringComparer.CurrentCultureIgnoreCase).ToList();
            }));

            return _allUsers = result;
        }
        catch (OfflineException)
        {
            // Offline ringer den ikke tilbage — næste forsøg må have sin chance.
            return [];
        }
        catch (MisaviaRefusedException)
        {
            // A refusal stores an empty list, so later calls return it at once instead of asking
            // again.
            return _allUsers = [];
        }
    }

    /// <summary>En brugers visningsnavn.</summary>
    public async Task<string?> UserNameAsync(int userId)
    {
        // This only finds the user after AllUsersAsync has filled the list; otherwise a
        // single-user request is made.
        var cached = _allUsers?.FirstOrDefault(it => it.Id == userId);
        if (cached != null)
        {
            return cached.Name;
        }

        try
        {
            return await _session.CallAsync(async clients =>
            {
                var response = await clients.Resolve<IUserApiServiceAsyncClient>().GetUsersAsync(new GetUsersRequest
                {
                    Ids = new List<int> { userId }.ToOptional<IList<int>>()
                });

                // The result is null when the server returns no entry or an entry without a value.
                return response.UnwrapValue().FirstOrDefault()?.GetValueOrDefault()?.DisplayName;
            });
        }
        catch (Exception exc) when (exc is not OutOfMemoryException)
        {
            // Every failure except OutOfMemoryException gives null, so the caller gets no name
            // rather than an exception.
            return null;
        }
    }

    /// <summary>
    /// Lagerlokationerne hvor varen (og varianten) er disponibel — kun filialens egne, hvis den har nogen —
    /// med det disponible antal, størst først.
    /// </summary>
    public async Task<IReadOnlyList<OrderLineLocation>> LineLocationsAsync(int productId, int? variantId, int organizationalUnitId)
    {
        return await _session.CallAsync<IReadOnlyList<OrderLineLocation>>(async clients =>
        {
            var response = await clients.Resolve<IStockSummaryApiServiceAsyncClient>().GetProductAvailabilityOverviewAsync(new GetProductAvailabilityOverviewRequest
            {
                ProductId = productId
            });

            // Entries need a positive location id. When variantId is null, entries for all
            // variants are kept and later summed per location.
            var items = response.UnwrapValue().UnwrapValue().AvailabilityOverviewItems
                .Where(it => it.LocationId > 0 && (!variantId.HasValue || it.VariantId == variantId))
                .ToList();

            // The list is narrowed to the given unit only if that unit has entries; otherwise
            // entries from every unit remain.
            if (items.Any(it => it.OrganizationalUnitId == organizationalUnitId))
            {
                items = items.Where(it => it.OrganizationalUnitId == organizationalUnitId).ToList();
            }

            // Returning here skips the location-name request when there are no ids to ask for.
            if (items.Count == 0)
            {
                return [];
            }

            var locations = await clients.Resolve<IProductLocationApiServiceAsyncClient>().GetProductLocationsAsync(new GetProductLocationsRequest
            {
                Ids = items.Select(it => it.LocationId).Distinct().ToList().ToOptional<IList<int>>()
            });

            // Locations that come back without a value are left out, and those ids get the
            // "Lokation {0}" fallback text below.
            var names = locations.UnwrapValue()
                .Where(it => it.GetValueOrDefault() != null)
                .ToDictionary(it => it.Key, it => it.GetValueOrDefault()!.DisplayName);

            // Entries are grouped by location and unit, and their availability is summed. For
            // example, variants with 3 and 2 available at location 7 give one row with 5. Rows are
            // ordered largest first.
            return items
                .GroupBy(it => (it.LocationId, it.OrganizationalUnitId))
                .Select(it => new OrderLineLocation(it.Key.LocationId,
                    names.GetValueOrDefault(it.Key.LocationId) ?? Texts.LF("Lokation {0}", it.Key.LocationId),
                    it.Sum(entry => entry.Available), it.Key.OrganizationalUnitId))
                .OrderByDescending(it => it.Available)
                .ToList();
        });
    }

    /// <summary>Usolgte styk der matcher søgningen, og om de er på lager.</summary>
    public Task<IReadOnlyList<CostInstanceHit>> CostInstancesAsync(string? search) =>
        SearchProductInstancesAsync(search ?? "");

    /// <summary>Varens (og variantens) usolgte styk.</summary>
    public Task<IReadOnlyList<OrderInstanceOption>> LineInstancesAsync(int productId, int? variantId) =>
        FetchVariantInstancesAsync(productId, variantId);

    /// <summary>Kundens styk; huskes pr. kunde.</summary>
    public Task<IReadOnlyList<OrderInstanceOption>> CustomerInstancesAsync(int customerId) =>
        CachedAsync($"instances:{customerId}", () => FetchCustomerInstancesAsync(customerId));

    /// <summary>
    /// Ordrens reaktion på at et ja/nej-felt ændres; huskes pr. (ordretype, felt, værdi).
    /// </summary>
    public Task<FieldReaction> FieldReactionAsync(int typeId, int eavFieldId, bool value) =>
        CachedAsync($"reaction2:{typeId}:{eavFieldId}:{value}", () => FetchReactionAsync(typeId, eavFieldId, value));

    private async Task<FieldReaction> FetchReactionAsync(int typeId, int eavFieldId, bool value)
    {
        var reaction = await _session.CallAsync(async clients =>
            (await clients.Resolve<ISalesOrderReactionsApiServiceAsyncClient>().GetSalesOrderReactionOnBooleanFieldChangeAsync(
                new GetSalesOrderReactionOnBooleanFieldChangeRequest
                {
                    SalesOrderTypeId = typeId,
                    EavFieldId = eavFieldId,
                    Value = value
                })).UnwrapValue());

        // An add reaction carries its products and cause reference; a remove reaction carries only
        // its cause reference. A kind whose payload is null, or any other kind, gives an empty
        // reaction.
        return reaction.ActionKind switch
        {
            SalesOrderReactionOnBooleanFieldKind.AddProductsToSalesOrder when reaction.AddProductsToSalesOrder is { } add
                => new FieldReaction(add.Products.Select(it => new ReactionProduct(it.ProductId, it.Quantity)).ToList(), add.CauseReference, null),
            SalesOrderReactionOnBooleanFieldKind.RemoveProductsFromSalesOrder when reaction.RemoveProductsFromSalesOrder is { } remove
                => new FieldReaction([], null, remove.CauseReference),
            _ => new FieldReaction([], null, null)
        };
    }

    /// <summary>Ordrestatussernes visningsnavne.</summary>
    private static readonly Dictionary<int, string> StateNames = new()
    {
        [1] = Texts.K("Kladde"),
        [2] = Texts.K("Påbegyndt"),
        [8] = Texts.K("Arbejde udført"),
        [5] = Texts.K("Overfører"),
        [6] = Texts.K("Overført"),
        [3] = Texts.K("Faktureret"),
        [4] = Texts.K("Annulleret"),
        [7] = Texts.K("Afbrudt")
    };

    /// <summary>Tilbudsstatussernes visningsnavne.</summary>
    private static readonly Dictionary<SalesOrderQuoteState, string> QuoteStateNames = new()
    {
        [SalesOrderQuoteState.Draft] = "Kladde",
        [SalesOrderQuoteState.Accepted] = "Accepteret",
        [SalesOrderQuoteState.Discarded] = "Kasseret",
        [SalesOrderQuoteState.OtherRevisionAccepted] = "Anden revision accepteret"
    };

    /// <summary>Opslag af handlingskoder pr. id.</summary>
    public sealed class ActionCodeLookup(IReadOnlyList<ActionCodeInfo> codes)
    {
        public IReadOnlyList<ActionCodeInfo> Codes { get; } = codes;

        /// <summary>
        /// A null id returns null without scanning. Otherwise the first code with a matching Id is
        /// returned, so with duplicate ids the earlier one in list order wins.
        /// </summary>
        public ActionCodeInfo? Find(int? id) => id is { } code ? Codes.FirstOrDefault(it => it.Id == code) : null;
    }
}
