/*
 * Synchronises customer subscriptions from an OLE DB source into the financial API, pairing source
 * rows with existing entities through the composite key
 * "SubscriptionSystemName@CustomerIdentifier@Subject". GetSourceList reads and filters the rows.
 * GetDestinationList loads every existing customer subscription once and returns those whose keys
 * were requested. Modification info then drives PersistNew or PersistUpdated, which send model
 * updates to the API. A customer cache and a subscriptions cache, built on one shared API
 * resolver, turn customer identifiers into ids, actor ids into identifiers and plan ids into
 * system names. Those caches must be filled before destination identifiers are built or new rows
 * are persisted.
 */
using Qualara.Core.Contract.Paging.Util;
using Qualara.Financial.Web.ServiceClients;
using Qualara.SyncTool.Actions.Subscriptions.SubscriptionItemsImportAction;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.DataProviders;
using Qualara.SyncTool.Sync.BaseClasses;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Qualara.SyncTool.Actions.Subscriptions.CustomerSubscriptionsImportAction
{
    public class CustomerSubscriptionsImport : BaseEntityImportV2<ExternalCustomerSubscription, CustomerSubscription, BaseModificationInfo, BaseOleDbImportOptions>
    {
        private readonly SourceDataProvider _sourceDataProvider;
        private readonly CustomerCache _customerCache;
        private readonly ApiResolver _apiResolver;
        private readonly SubscriptionsCache _subscriptionsCache;
        /// <summary>
        /// Existing customer subscriptions keyed by the composite identifier. It is filled once on
        /// first use and reused after that. For example, plan "Gold", customer "C1" and subject "A"
        /// give the key "Gold@C1@A".
        /// </summary>
        private readonly Dictionary<string, CustomerSubscription> _customerSubscriptions = new Dictionary<string, CustomerSubscription>();

        public CustomerSubscriptionsImport(ModelController modelController, BaseOleDbImportOptions importOptions) : base(modelController, importOptions)
        {
            _sourceDataProvider = new SourceDataProvider(this);

            _apiResolver = new ApiResolver(AppContainer);
            // The customer cache and the subscriptions cache share one resolver, so both reach the
            // API through the same service clients.
            _customerCache = new CustomerCache(this, _apiResolver);
            _subscriptionsCache = new SubscriptionsCache(_apiResolver);
        }

        /// <summary>
        /// Runs the base step first, then records every source value as new information for a row
        /// that has no destination match.
        /// </summary>
        protected override void GetNewValues(ExternalCustomerSubscription source, BaseModificationInfo baseModificationInfo)
        {
            base.GetNewValues(source, baseModificationInfo);
            ModificationProvider.GetNewModificationInfo(source, baseModificationInfo);
        }

        protected override Dictionary<string, ExternalCustomerSubscription> GetSourceList(out bool moreRows, HashSet<string> allIdentifiersInSource)
        {
            moreRows = false;
            // The callback fills each record from the reader. It returns true only when both the
            // identifier value and the config value from GetSourceData are non-blank.
            var list = _oleDbDataRetriever.Process(new ProcessRecord<ExternalCustomerSubscription>((IDataRecord reader, ExternalCustomerSubscription externalCustomerSubscription) =>
            {
                var identifierValue = _sourceDataProvider.GetSourceData(reader, externalCustomerSubscription, out var configValue);

                return !string.IsNullOrWhiteSpace(identifierValue)
                       && !string.IsNullOrWhiteSpace(configValue);
            }), out moreRows);

            // Duplicates must go before ToDictionary, which throws ArgumentException on a repeated
            // key.
            list = RemoveDuplicates(list, allIdentifiersInSource);

            // The source rows go to the customer cache before they are returned, ahead of the
            // lookups by customer identifier in PersistNew.
            _customerCache.CacheCustomers(list);

            return list.ToDictionary(GetSourceIdentifier, sl => sl);
        }

        protected override IList<CustomerSubscription> GetDestinationList(HashSet<string> identifiersToFetch)
        {
            // Plans must be cached first, because GetDestinationIdentifier resolves each
            // SubscriptionId with Single. Single throws if no plan or more than one plan matches.
            _subscriptionsCache.CacheSubscriptionsIfNeeded();

            CacheCustomerSubscriptionsIfNeeded();

            var allListsInDestination = _customerSubscriptions
                .Where(cs => identifiersToFetch.Contains(cs.Key))
                .Select(cs => cs.Value)
                .ToList();

            // Caches the customers of the selected subscriptions, so GetDestinationIdentifier and
            // GetModificationInfo can map an ActorId to a customer.
            _customerCache.CacheCustomers(allListsInDestination.Select(sub => sub.ActorId).ToList());

            return allListsInDestination;
        }

        private void CacheCustomerSubscriptionsIfNeeded()
        {
            // An empty dictionary counts as not loaded. If the API has no customer subscriptions,
            // every call fetches the pages again.
            if (_customerSubscriptions.Any())
            {
                return;
            }

            // Pulls every page through offset and count requests and gathers all customer
            // subscriptions into one list.
            var allCustomerSubscriptions = EntityByPageRetriever.GetByPages<GetCustomerSubscriptionsPageRequest, CustomerSubscription>(
                    args => new GetCustomerSubscriptionsPageRequest { Offset = args.Offset, Count = args.Count },
                    args => _apiResolver.CustomerSubscriptionApiServiceClient.GetCustomerSubscriptionsPage(args).UnwrapValue());

            // Distinct actor ids are cached in one call before the loop below looks each customer
            // up.
            var allCustomerIds = allCustomerSubscriptions.Select(cs => cs.ActorId).Distinct().ToList();

            _customerCache.CacheCustomers(allCustomerIds);

            foreach (var customerSubscription in allCustomerSubscriptions)
            {
                _customerCache.TryGetCustomerById(customerSubscription.ActorId, out var dstCustomer);
                var customerIdentifier = dstCustomer.Identifier;
                // This key takes the plan name from the Subscription navigation, and a null plan
                // leaves that part empty, giving "@C1@A". Add throws if two subscriptions produce
                // the same key.
                _customerSubscriptions.Add($"{customerSubscription.Subscription?.SystemName}@{customerIdentifier}@{customerSubscription.Subject}", customerSubscription);
            }
        }

        protected override string GetDestinationIdentifier(CustomerSubscription dest)
        {
            // Builds the same three-part format as GetSourceIdentifier, but finds the plan by
            // SubscriptionId in the cache instead of the navigation property.
            var sub = _subscriptionsCache.AllSubscriptions.Single(sub => sub.Id == dest.SubscriptionId);

            _customerCache.TryGetCustomerById(dest.ActorId, out var customer);

            return $"{sub.SystemName}@{customer.Identifier}@{dest.Subject}";
        }

        /// <summary>
        /// This format must match GetDestinationIdentifier exactly, or source rows and existing
        /// subscriptions never pair up.
        /// </summary>
        protected override string GetSourceIdentifier(ExternalCustomerSubscription src)
        {
            return $"{src.SubscriptionSystemName}@{src.CustomerIdentifier}@{src.Subject}";
        }

        protected override void GetModificationInfo(ExternalCustomerSubscription source, CustomerSubscription destination, BaseModificationInfo modificationModel)
        {
            // The destination customer is passed on so its identifier can be compared with the
            // source CustomerIdentifier.
            _customerCache.TryGetCustomerById(destination.ActorId, out var dstCustomer);
            ModificationProvider.GetModificationInfos(source, destination, modificationModel, dstCustomer);
        }

        protected override Dictionary<string, OperationResult> PersistNew(IList<ExternalCustomerSubscription> source)
        {
            // Results are keyed by source identifier. Every row gets an entry, even a skipped one,
            // and carries its errors in its own OperationResult.
            var res = new Dictionary<string, OperationResult>();

            foreach (var src in source)
            {
                var operationResult = new OperationResult();
                res.Add(GetSourceIdentifier(src), operationResult);

                // Checks run in order: StartAt first, then the plan, then the customer. The first
                // failure skips the row.
                if (!ValidateStartAt(src, operationResult))
                {
                    continue;
                }

                // A row naming a plan that is unknown or listed twice gets an error and is skipped.
                var matchingSubs = _subscriptionsCache.AllSubscriptions.Where(s => s.SystemName == src.SubscriptionSystemName).Take(2).ToList();
                // Take(2) stops the scan as soon as a second match shows the name is ambiguous.
                if (matchingSubs.Count != 1)
                {
                    operationResult.Errors.Add(new Core.Contract.Api.Response.Error(Core.Contract.Api.Response.ErrorCode.NotExists, "Cannot resolve subscription " + src.SubscriptionSystemName, ""));
                    continue;
                }
                var sub = matchingSubs[0];

                // A customer that is not found reaches ValidateCustomer, which reports it through
                // a null check.
                _customerCache.TryGetCustomerByIdentifier(src.CustomerIdentifier, out var customer);

                if (!ValidateCustomer(customer, operationResult, src))
                {
                    continue;
                }

                // Fetches the modification info recorded for this row under the same composite key
                // used for res.
                var modificationInfo = _currentModificationInfos[GetSourceIdentifier(src)];

                var modelUpdates = GetModelUpdates(src, modificationInfo);

                // StartAt is sent directly on the command. The model updates may carry it again as
                // StartPeriod.
                var res1 = _apiResolver.CustomerSubscriptionApiServiceClient.CreateCustomerSubscription(new CreateCustomerSubscriptionCommand
                {
                    SubscriptionId = sub.Id,
                    ActorId = customer.Actor.Id,
                    StartAt = src.StartAt,
                    ModelUpdates = modelUpdates
                });

                // An API failure is recorded on the row's result instead of thrown, and the loop
                // goes on with the next row.
                if (res1.IsFailed)
                {
                    operationResult.Add(res1.Error);
                }
            }

            return res;
        }

        /// <summary>
        /// Adds a NotExists error naming the source customer identifier and returns false when the
        /// customer is null.
        /// </summary>
        private static bool ValidateCustomer(CustomerActor customer, OperationResult operationResult, ExternalCustomerSubscription src)
        {
            if (customer == null)
            {
                operationResult.Errors.Add(new Core.Contract.Api.Response.Error(Core.Contract.Api.Response.ErrorCode.NotExists, "Cannot resolve customer " + src.CustomerIdentifier, ""));
                return false;
            }
            return true;
        }

        /// <summary>
        /// A new row without StartAt is rejected with an error. Updates do not apply this check.
        /// </summary>
        private static bool ValidateStartAt(ExternalCustomerSubscription src, OperationResult operationResult)
        {
            if (src.StartAt == null)
            {
                operationResult.Errors.Add(new Core.Contract.Api.Response.Error(Core.Contract.Api.Response.ErrorCode.NotExists, "StartAt must have value", ""));
                return false;
            }
            return true;
        }

        private List<Core.Contract.Api.Commands.IModelUpdateContract<CustomerSubscription>> GetModelUpdates(ExternalCustomerSubscription src, BaseModificationInfo modificationInfo)
        {
            return ModelUpdatesProvider.GetModelUpdates(src, modificationInfo);
        }

        /// <summary>
        /// Sends only the changes that ModelUpdatesProvider builds from the modification flags. An
        /// OperationResult without errors means the update succeeded.
        /// </summary>
        protected override OperationResult PersistUpdated(BaseModificationInfo modificationModel, ExternalCustomerSubscription source, CustomerSubscription destination)
        {
            var operationResult = new OperationResult();

            var modelUpdates = GetModelUpdates(source, modificationModel);

            var res = _apiResolver.CustomerSubscriptionApiServiceClient.UpdateCustomerSubscription(new UpdateCustomerSubscriptionCommand
            {
                EntityId = destination.Id,
                ModelUpdates = modelUpdates
            });

            if (res.IsFailed)
            {
                operationResult.Add(res.Error);
            }

            return operationResult;
        }
    }
}
