/*
 * Works out which customer or product-instance tabs have related data, by asking several backend
 * data-existence services and turning their answers into a set of tab names. CustomerAsync and
 * InstanceAsync each run inside the register session's CallAsync, build request lists per service,
 * await the services one after another and map each answer to a tab name. The private helpers
 * share one pattern: send the id with the kinds to check, unwrap the reply, keep only entries
 * whose HasData is true. WithDataFirst then uses such a set to reorder any tab list so tabs with
 * data come first.
 */
using Qualara.Actors.Web.ServiceClients;
using Qualara.Communication.Web.ServiceClients;
using Qualara.Core.Container;
using Qualara.Core.Contract.Api;
using Qualara.Financial.Web.ServiceClients;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.Media.Web.ServiceClients;
using Qualara.PointOfSale.Web.ServiceClients;
using Qualara.Scheduling.Web.ServiceClients;

namespace Qualara.PointOfSale.OfflinePos.App.Online;


public sealed class TabsWithData
{
    /// <summary>
    /// Tab names for the customer view that take part in the data check; WithDataFirst takes a set
    /// like this as checkedTabs, and names outside it keep their place in the middle group.
    /// </summary>
    public static readonly IReadOnlySet<string> CustomerTabsChecked = new HashSet<string>
    {
        "Sales",
        "SalesOrders",
        "SalesOrderQuotes",
        "Invoices",
        "ActorFinancialEntreis",
        "ProductInstances",
        "EntityNotes",
        "ActorAttachments",
        "InventoryClaims",
        "InventoryEntries",
        "CustomerSubscriptions",
        "CustomerRentalContracts",
        "Surveys",
        "SmsMessages",
        "Dispatches",
        "CustomerDiscounts",
        "LoyaltyPrograms",
        "Tasks",
        "ActorFinancialAddress",
        "CustomerSentEmails"
    };

    /// <summary>
    /// Same as the customer set but for the product-instance view; "EntityNotes" is not listed
    /// here, while InstanceAsync always reports it.
    /// </summary>
    public static readonly IReadOnlySet<string> InstanceTabsChecked = new HashSet<string>
    {
        "SalesOrders",
        "Invoices",
        "SalesOrderQuotes",
        "PurchaseOrders",
        "PurchaseInvoices",
        "Dispatches",
        "PosSales",
        "StockArchive",
        "Attachments",
        "ServiceMessages",
        "Surveys"
    };

    /// <summary>
    /// Session source for the service calls; each public lookup goes through its Session.CallAsync.
    /// </summary>
    private RegisterAccess _access;


    public TabsWithData(RegisterAccess access)
    {
        _access = access;
    }



    /// <summary>
    /// Returns the customer tab names for actorId whose sources report data; a tab missing from the
    /// result has no data or was not reported.
    /// </summary>
    public async Task<IReadOnlySet<string>> CustomerAsync(int actorId)
    {
        // The lambda receives the session's client container, and nameof(CustomerAsync) is passed
        // along with it as the call's name.
        return await _access.Session.CallAsync<IReadOnlySet<string>>(async clients =>
        {
            var financial = new[]
            {
                FinancialDataExistenceKind.ActorInvoice,
                FinancialDataExistenceKind.ActorSalesOrder,
                FinancialDataExistenceKind.ActorSalesOrderQuote,
                FinancialDataExistenceKind.ActorDispatch,
                FinancialDataExistenceKind.SalesOrderTask,
                FinancialDataExistenceKind.ActorProductInstance,
                FinancialDataExistenceKind.ActorFinancialAddress,
                FinancialDataExistenceKind.ActorSurveys,
                FinancialDataExistenceKind.CustomerSubscription,
                FinancialDataExistenceKind.ActorDiscounts,
                FinancialDataExistenceKind.CustomerRentalContract,
                FinancialDataExistenceKind.Loyalty,
            };

            var inv = new[]
            {
                InventoryDataExistenceKind.ActorProductInstance,
                InventoryDataExistenceKind.CustomerInventoryEntry,
                InventoryDataExistenceKind.ActorClaim
            };

            var media = new[]
            {
                MediaDataExistenceKind.MediaItem
            };

            var comm = new[]
            {
                CommunicationDataExistenceKind.ActorSms,
                CommunicationDataExistenceKind.RecipientSentEmails
            };

            var actors = new[]
            {
                ActorDataExistenceKind.Attachment
            };

            var sched = new[]
            {
                SchedulingDataExistenceKind.Task
            };

            // The service calls are awaited in sequence, so the total wait is the sum of all seven
            // round trips, and a failure stops the rest.
            var financialResult = await FinancialAsync(clients, actorId, financial);

            var invResult = await InventoryAsync(clients, actorId, inv);

            // Communication results are kept as a set of kinds because two tabs read from it;
            // entries with a null HasData count as no data.
            var commResult = (await clients.Resolve<ICommunicationDataExistenceApiServiceAsyncClient>()
                .CheckCommunicationDataExistenceAsync(new()
                {
                    RelatedEntityId = actorId,
                    RelatedEntitiesToCheck = comm.ToOptional()
                })).UnwrapValue()
                .Where(it => it.HasData.GetValueOrDefault())
                .Select(it => it.RelatedEntityKind)
                .ToHashSet();

            // Media and actor replies collapse to one bool each, since only one kind is requested
            // from each service.
            var mediaResult = (await clients.Resolve<IMediaDataExistenceApiServiceAsyncClient>()
                .CheckMediaRelatedDataExistenceAsync(new()
                {
                    RelatedEntityId = actorId,
                    RelatedEntitiesToCheck = media.ToOptional()
                })).UnwrapValue()
                .Any(it => it.HasData.GetValueOrDefault());

            var actorResult = (await clients.Resolve<IActorDataExistenceApiServiceAsyncClient>()
                .CheckActorHasRelatedDataAsync(new()
                {
                    RelatedEntityId = actorId,
                    RelatedEntitiesToCheck = actors.ToOptional()
                })).UnwrapValue()
                .Any(it => it.HasData.GetValueOrDefault());

            // A single POS kind is checked, so PosAsync returns a plain bool.
            var posResult = await PosAsync(clients, actorId, PosDataExistenceKind.ActorSale);

            var schedResult = (await clients.Resolve<ISchedulingDataExistenceApiServiceAsyncClient>()
                .CheckSchedulingRelatedDataAsync(new()
                {
                    RelatedEntityId = actorId,
                    RelatedEntitiesToCheck = sched.ToOptional()
                })).UnwrapValue()
                .Any(it => it.HasData.GetValueOrDefault());

            // Collects tab names; a HashSet keeps each name once even when two sources map to the
            // same tab.
            var result = new HashSet<string>();

            // Adds the tab only on true; a false never removes a name added earlier.
            void when(string tab, bool has) 
            {
                if (has)
                    result.Add(tab);
            }

            when("Sales",                   posResult);
            when("ProductInstances",        invResult.Contains(InventoryDataExistenceKind.ActorProductInstance));
            when("InventoryEntries",        invResult.Contains(InventoryDataExistenceKind.CustomerInventoryEntry));
            when("InventoryClaims",         invResult.Contains(InventoryDataExistenceKind.ActorClaim));
            when("ActorAttachments",        mediaResult);
            when("SalesOrders",             financialResult.Contains(FinancialDataExistenceKind.ActorSalesOrder));
            when("SalesOrderQuotes",        financialResult.Contains(FinancialDataExistenceKind.ActorSalesOrderQuote));
            when("Dispatches",              financialResult.Contains(FinancialDataExistenceKind.ActorDispatch));
            when("Tasks",                   financialResult.Contains(FinancialDataExistenceKind.SalesOrderTask));
            when("Invoices",                financialResult.Contains(FinancialDataExistenceKind.ActorInvoice));
            when("ActorFinancialAddress",   financialResult.Contains(FinancialDataExistenceKind.ActorFinancialAddress));
            when("Surveys",                 financialResult.Contains(FinancialDataExistenceKind.ActorSurveys));
            when("CustomerSubscriptions",   financialResult.Contains(FinancialDataExistenceKind.CustomerSubscription));
            when("CustomerDiscounts",       financialResult.Contains(FinancialDataExistenceKind.ActorDiscounts));
            when("CustomerRentalContracts", financialResult.Contains(FinancialDataExistenceKind.CustomerRentalContract));
            when("LoyaltyPrograms",         financialResult.Contains(FinancialDataExistenceKind.Loyalty));
            when("SmsMessages",             commResult.Contains(CommunicationDataExistenceKind.ActorSms));
            when("CustomerSentEmails",      commResult.Contains(CommunicationDataExistenceKind.RecipientSentEmails));
            when("EntityNotes",             actorResult);
            // "Dispatches" is also set by the financial check above; either source being true is
            // enough, and the second add of the same name has no effect.
            when("Dispatches",              schedResult);

            return result;
        }, nameof(CustomerAsync));
    }



    /// <summary>
    /// Returns the product-instance tab names for instanceId whose sources report data; the same id
    /// is sent to the financial, inventory and POS services.
    /// </summary>
    public async Task<IReadOnlySet<string>>  InstanceAsync(int instanceId)
    {
        return await _access.Session.CallAsync<IReadOnlySet<string>>(async clients =>
        {
            var financial = new[]
            {
                FinancialDataExistenceKind.ProductInstanceInvoice,
                FinancialDataExistenceKind.ProductInstanceSalesOrder,
                FinancialDataExistenceKind.ProductInstanceDispatch
            };

            var inv = new[]
            {
                InventoryDataExistenceKind.ProductInstanceInventoryEntry
            };

            var financialResult = await FinancialAsync(clients, instanceId, financial);

            var invResult = await InventoryAsync(clients, instanceId, inv);

            var posResult = await PosAsync(clients, instanceId, PosDataExistenceKind.ActorSale);

            // "EntityNotes" is seeded without any service call, so it is in every result this
            // method returns.
            var result = new HashSet<string> { "EntityNotes" };

            void when(string tab, bool has)
            {
                if (has)
                    result.Add(tab);
            }
            
            when("SalesOrders",         financialResult.Contains(FinancialDataExistenceKind.ProductInstanceSalesOrder));
            when("Invoices",            financialResult.Contains(FinancialDataExistenceKind.ProductInstanceInvoice));
            when("SalesOrderQuotes",    financialResult.Contains(FinancialDataExistenceKind.ProductInstanceSalesOrderQuote));
            when("Dispatches",          financialResult.Contains(FinancialDataExistenceKind.ProductInstanceDispatch));
            // Both purchase tabs read the same inventory kind, so they always appear or disappear
            // together.
            when("PurchaseOrders",      invResult.Contains(InventoryDataExistenceKind.ProductInstanceInventoryEntry));
            when("PurchaseInvoices",    invResult.Contains(InventoryDataExistenceKind.ProductInstanceInventoryEntry));
            when("PosSales",            posResult);

            return result;
        }, nameof(InstanceAsync));
    }



    /// <summary>
    /// Reorders tabs into three groups: tabs whose name has data, then tabs outside checkedTabs
    /// without data, then checked tabs without data. For example, tabs A,B,C,D with checked {A,B,C}
    /// and withData {C} become C,D,A,B.
    /// </summary>
    public static IEnumerable<T> WithDataFirst<T>(IEnumerable<T> tabs, Func<T, string> name, IReadOnlySet<string> checkedTabs, IReadOnlySet<string> withData)
    {
        // A null withData means no lookup result, so the original sequence comes back untouched
        // and unenumerated.
        if (withData is null) return tabs;

        // Materialises once because the input is filtered three times; a lazy sequence would
        // otherwise be enumerated three times.
        var list = tabs.ToList();

        var result = new List<T>(list.Count);

        // Where keeps input order, so tabs inside each group stay in their original relative
        // order.
        result.AddRange(list.Where(tab => withData.Contains(name(tab))));

        // Unchecked tabs with no data sit between the groups; the three conditions do not overlap,
        // so each input item appears exactly once.
        result.AddRange(list.Where(tab => !checkedTabs.Contains(name(tab))
                                       && !withData.Contains(name(tab))));

        // Checked tabs whose check found no data go to the end.
        result.AddRange
        (
            list.Where(it => checkedTabs.Contains(name(it)) 
                          && !withData.Contains(name(it)))
        );

        return result;
    }



    /// <summary>
    /// Requests the given financial kinds for id and returns those reported with data; kinds absent
    /// from the reply are treated as having no data.
    /// </summary>
    private static async Task<HashSet<FinancialDataExistenceKind>> FinancialAsync
    (
        IAppContainer clients,
        int id,
        params FinancialDataExistenceKind[] kinds)
    {
        var response = await clients.Resolve<IFinancialDataExistenceApiServiceAsyncClient>().CheckFinancialRelatedDataExistenceAsync(new()
        {
            RelatedEntityId           = id,
            RelatedEntitiesToCheck    = kinds.ToOptional()
        });

        var data = response.UnwrapValue();
        
        // GetValueOrDefault treats a null HasData as false, and the set removes duplicate kinds in
        // the reply.
        var result = data.Where(it => it.HasData.GetValueOrDefault()).Select(it => it.RelatedEntityKind).ToHashSet();

        return result;
    }



    /// <summary>
    /// Same request-and-filter flow as FinancialAsync, against the inventory data-existence
    /// service.
    /// </summary>
    private static async Task<HashSet<InventoryDataExistenceKind>> InventoryAsync
    (
        IAppContainer clients,
        int id,
        params InventoryDataExistenceKind[] kinds)
    {
        var response = await clients.Resolve<IInventoryDataExistenceApiServiceAsyncClient>().CheckInventoryDataExistenceAsync(new()
        {
            RelatedEntityId        = id,
            RelatedEntitiesToCheck = kinds.ToOptional()
        });

        var data = response.UnwrapValue();

        var result = data.Where(it => it.HasData.GetValueOrDefault()).Select(it => it.RelatedEntityKind).ToHashSet();

        return result;
    }



    /// <summary>
    /// Checks one POS kind for id and returns true if any returned entry has HasData set.
    /// </summary>
    private static async Task<bool> PosAsync(IAppContainer clients, int id, PosDataExistenceKind kind)
    {
        var response = await clients.Resolve<IPosDataExistenceApiServiceAsyncClient>().CheckActorHasPosDataAsync(new()
        {
            RelatedEntityId        = id,
            RelatedEntitiesToCheck = new[] { kind }.ToOptional()
        });

        var data = response.UnwrapValue();
        
        // An empty reply gives false, as does a reply whose entries all have a false or null
        // HasData.
        var result = data.Any(it => it.HasData.GetValueOrDefault());

        return result;
    }
}
