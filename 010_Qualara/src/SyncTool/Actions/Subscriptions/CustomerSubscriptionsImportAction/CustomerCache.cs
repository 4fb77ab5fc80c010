/*
 * Keeps an in-memory lookup of customer actors, indexed both by identifier string and by actor id.
 * It is filled from the actor service in one of two ways: by the customer identifiers found on
 * external customer subscriptions, or by actor ids fetched in chunks. The TryGet methods only read
 * what is already cached, so a CacheCustomers overload must run first for a customer to be found.
 */
using System.Collections.Generic;
using System.Linq;

using Qualara.Actors.Web.ServiceClients;
using Qualara.Core.Contract.Extensions;
using Qualara.SyncTool.Actions.Subscriptions.SubscriptionItemsImportAction;
using Qualara.SyncTool.Common;

namespace Qualara.SyncTool.Actions.Subscriptions.CustomerSubscriptionsImportAction;

public class CustomerActor
{
    public string Identifier { get; set; }
    public Actor Actor { get; set; }
}

public class CustomerCache
{
    private readonly CustomerSubscriptionsImport _customerSubscriptionsImport;
    private readonly ApiResolver _apiResolver;

    /// <summary>
    /// The two indexes are filled together, so an entry added through any add path appears under
    /// both its identifier and its actor id.
    /// </summary>
    private readonly Dictionary<string, CustomerActor> _customersByIdentifier = [];
    private readonly Dictionary<int, CustomerActor> _customersById = [];
    private readonly int _chunkSize = 200;

    public CustomerCache(CustomerSubscriptionsImport customerSubscriptionsImport, ApiResolver apiResolver)
    {
        _customerSubscriptionsImport = customerSubscriptionsImport;
        _apiResolver = apiResolver;
    }

    public bool TryGetCustomerByIdentifier(string identifier, out CustomerActor result) => _customersByIdentifier.TryGetValue(identifier, out result);
    public bool TryGetCustomerById(int actorId, out CustomerActor result) => _customersById.TryGetValue(actorId, out result);

    /// <summary>
    /// Looks up customers by the identifiers on the source subscriptions and adds the successfully
    /// found ones to the cache.
    /// </summary>
    public void CacheCustomers(List<ExternalCustomerSubscription> sourceList)
    {
        var customerSystemNames = sourceList
            .Where(ecs => !string.IsNullOrEmpty(ecs.CustomerIdentifier))
            .Select(esi => esi.CustomerIdentifier).ToList();

        Dictionary<string, Actor> newCustomers;
        // When no identifier remains, the service call is skipped and an empty result list is
        // used; for example, identifiers "A", "", null and "B" reduce to ["A","B"].
        var customerResponse = customerSystemNames.Any()
            ? ActorIdentifiers.GetActorsByIdentifiersCompat(_apiResolver.ActorApiServiceClient, new GetActorsByIdentifiersRequest
            {
                Identifiers = customerSystemNames,
                RoleSystemName = "Customer"
            }).UnwrapValue()
            : new List<Qualara.Core.Contract.Api.Response.Result.KeyedResult<string, Actor>>();
        // Failed lookups are dropped, and results sharing a key are grouped so only the first
        // survives; for example, two successful results keyed "A" give one entry.
        newCustomers = customerResponse
            .Where(pke => pke.IsSuccess())
            .GroupBy(grp => grp.Key)
            .ToDictionary(grp => grp.Key, grp => grp.FirstOrDefault()?.UnwrapValue());

        AddCustomersToCache(newCustomers);
    }

    public void AddCustomersToCache(Dictionary<string, Actor> customers)
    {
        // Identifiers already cached are skipped, so existing entries are kept rather than
        // replaced.
        var newCustomers = customers
            .Where(customer => !_customersByIdentifier.ContainsKey(customer.Key))
            .ToList();
        _customersByIdentifier.AddRange(newCustomers.Select(keyValuePair =>
            new KeyValuePair<string, CustomerActor>(keyValuePair.Key,
                new CustomerActor
                {
                    Identifier = keyValuePair.Key,
                    Actor = keyValuePair.Value
                })));
        // Each dictionary receives its own CustomerActor object with the same identifier and
        // actor.
        _customersById.AddRange(newCustomers.Select(keyValuePair =>
            new KeyValuePair<int, CustomerActor>(keyValuePair.Value.Id,
                new CustomerActor
                {
                    Identifier = keyValuePair.Key,
                    Actor = keyValuePair.Value
                })));
    }

    /// <summary>
    /// Fetches actors whose ids are not yet cached, with all properties, and indexes each one by
    /// its CustomerIdentifier field value and its id.
    /// </summary>
    public void CacheCustomers(List<int> customerIds)
    {
        // If every id is already cached, no service call is made.
        var newCustomerIds = customerIds.Where(actorId => !_customersById.ContainsKey(actorId)).ToList();
        if (!newCustomerIds.Any())
            return;
        IList<Actor> allActors = new List<Actor>();
        foreach (List<int> customersChunk in newCustomerIds.Split(_chunkSize)) // Spliting is needed to avoid exceeding GetActors parameter length limit
        {
            var actorsResponse = _apiResolver.ActorApiServiceClient.GetActors(new GetActorsRequest
            {
                Ids = customersChunk.ToIList().New(),
                PropertiesToLoad = ActorProperties.All
            }).UnwrapValue();
            allActors.AddRange(actorsResponse);
        }

        foreach (var actor in allActors)
        {
            // Single throws unless the actor has exactly one field whose system name is
            // CustomerIdentifier.
            var identifier = actor.EavFields.Single(eavField => eavField.EavFieldValue.Field.SystemName == "CustomerIdentifier")
                .EavFieldValue.StringValue;

            var customerActor = new CustomerActor
            {
                Identifier = identifier,
                Actor = actor
            };

            // Dictionary.Add throws on a duplicate key; the earlier filter only excludes ids
            // already present in the id index.
            _customersByIdentifier.Add(identifier, customerActor);
            _customersById.Add(actor.Id, customerActor);
        }
    }
}
