/*
 * Mirrors purchase orders in state Ordered towards one configured supplier as sales orders in a
 * head office organizational unit. ProcessInternal first resolves the service clients, the
 * supplier, the head office OU, an optional sales order type and the OU-to-customer mapping into
 * fields, and the per-order helpers read those fields later. It then pages through every purchase
 * order updated since the last stored run time and handles each one. For each order it skips an
 * already mirrored or empty one, otherwise it creates the sales order header and adds the items
 * one by one. A failure on one order is recorded as a model error and the loop moves on; the run
 * start time is stored afterwards so the next run continues from there.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.App;
using Qualara.Core.Contract.Extensions;
using Qualara.Financial.Web.ServiceClients;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Properties;
using Qualara.SyncTool.Sync;
using Qualara.SyncTool.Sync.BaseClasses;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Qualara.SyncTool.Actions.CreateSalesOrderFromPurchaseOrderAction
{
    /// <summary>
    /// Creates a mirrored sales order in the head office organizational unit for every purchase order
    /// in state 'Ordered' towards the configured supplier. The store OU is the
    /// <see cref="PurchaseOrder.OrganizationalUnitId"/> on the purchase order itself. The specific store's
    /// customer is resolved from the purchase order's OU via the mandatory
    /// <see cref="CreateSalesOrderFromPurchaseOrderSettingNames.OrganizationalUnitToCustomerMapping"/>.
    /// </summary>
    public class CreateSalesOrderFromPurchaseOrderAction : BaseAction
    {
        /// <summary>
        /// Prefix of the registry value; BuildRegistryKey appends the step Guid, so each configured
        /// step keeps its own last-run timestamp.
        /// </summary>
        private const string LastRunRegistryValueName = "CreateSalesOrderFromPurchaseOrderLastRun";

        private IPurchaseOrderApiServiceClient _purchaseOrderApiServiceClient;
        private ISalesOrderApiServiceClient _salesOrderApiServiceClient;
        private ISalesOrderTypeApiServiceClient _salesOrderTypeApiServiceClient;
        private Qualara.Actors.Web.ServiceClients.IActorApiServiceClient _actorApiServiceClient;
        private Qualara.Security.Web.ServiceClients.IOrganizationalUnitApiServiceClient _organizationalUnitApiServiceClient;
        /// <summary>
        /// Set by ResolveSupplier; its Id filters the purchase order query.
        /// </summary>
        private Qualara.Actors.Web.ServiceClients.Actor _supplier;
        /// <summary>
        /// Keyed by store OU id, built once per run by ResolveCustomerMapping and read for each
        /// purchase order by ResolveCustomerForPurchaseOrder.
        /// </summary>
        private Dictionary<int, Qualara.Actors.Web.ServiceClients.Actor> _customerByStoreOrganizationalUnitId;
        /// <summary>
        /// Target OU for created sales orders and the OU searched by HasMatchingSalesOrder.
        /// </summary>
        private int _headOfficeOrganizationalUnitId;
        /// <summary>
        /// Null when no sales order type system name is configured; CreateSalesOrderFor then sends
        /// no type.
        /// </summary>
        private int? _salesOrderTypeId;

        public override string ActionName { get; } = "Create sales order from purchase order";

        public CreateSalesOrderFromPurchaseOrderAction(ModelController modelController)
            : base(modelController)
        {
            SupportExecute = true;
        }

        public override string GetLocalizedActionName()
        {
            return Resource.ActionCreateSalesOrderFromPurchaseOrder;
        }

        public override List<ParameterInfo> GetParameters()
        {
            // Supplier, head office OU and mapping are mandatory at run time (their resolvers
            // throw when empty); the sales order type is optional.
            var result = base.GetParameters();
            result.Add(new ParameterInfo() { ParameterName = CreateSalesOrderFromPurchaseOrderSettingNames.SupplierIdentifier });
            result.Add(new ParameterInfo() { ParameterName = CreateSalesOrderFromPurchaseOrderSettingNames.HeadOfficeOrganizationalUnitDisplayName });
            result.Add(new ParameterInfo() { ParameterName = CreateSalesOrderFromPurchaseOrderSettingNames.OrganizationalUnitToCustomerMapping });
            result.Add(new ParameterInfo() { ParameterName = CreateSalesOrderFromPurchaseOrderSettingNames.SalesOrderTypeSystemName });
            return result;
        }

        protected override void ProcessInternal(CancellationToken cancellationToken)
        {
            base.ProcessInternal(cancellationToken);

            // Clients are resolved on every run, before any Resolve helper or per-order step uses
            // them.
            _purchaseOrderApiServiceClient = ((IQualaraAppContainer)AppContainer).Resolve<IPurchaseOrderApiServiceClient>();
            _salesOrderApiServiceClient = ((IQualaraAppContainer)AppContainer).Resolve<ISalesOrderApiServiceClient>();
            _salesOrderTypeApiServiceClient = ((IQualaraAppContainer)AppContainer).Resolve<ISalesOrderTypeApiServiceClient>();
            _actorApiServiceClient = ((IQualaraAppContainer)AppContainer).Resolve<Qualara.Actors.Web.ServiceClients.IActorApiServiceClient>();
            _organizationalUnitApiServiceClient = ((IQualaraAppContainer)AppContainer).Resolve<Qualara.Security.Web.ServiceClients.IOrganizationalUnitApiServiceClient>();

            StepSettings stepSettings = Settings.ActiveStepSettings;
            // Captured before querying, so an order updated while this run is in progress still
            // has UpdatedAt at or after the saved time and is fetched again next run;
            // HasMatchingSalesOrder then keeps it from being mirrored twice.
            var runStartTime = DateTimeOffset.Now;

            // Fetched once and shared by head office and mapping resolution; only OUs the session
            // holds OrganizationalUnit.Access for can be matched by display name.
            var accessibleOus = _organizationalUnitApiServiceClient
                .GetAccessibleOrganizationalUnits(new Qualara.Security.Web.ServiceClients.GetAccessibleOrganizationalUnitsRequest
                {
                    PermissionTypeSystemName = "OrganizationalUnit.Access"
                })
                .UnwrapValue();

            // Each resolver throws on missing or unresolvable settings, so a configuration error
            // stops the run before any purchase order is read or any sales order is created.
            ResolveSupplier(stepSettings);
            ResolveHeadOfficeOrganizationalUnit(stepSettings, accessibleOus);
            ResolveSalesOrderType(stepSettings);
            ResolveCustomerMapping(stepSettings, accessibleOus);

            // Either the stored timestamp or, when none exists yet, two days before now.
            var lastRun = GetLastRunTime();
            AddToJobResult($"Looking for purchase orders in state {PurchaseOrderState.Ordered} to supplier '{_supplier.ActorText}' updated since {lastRun:O}");

            // Loads all pages into one list before processing; the UpdatedAt range has lower bound
            // lastRun and no upper bound, and items are loaded because AddItemsToSalesOrder
            // iterates them.
            IList<PurchaseOrder> orders = Qualara.Core.Contract.Paging.Util.EntityByPageRetriever.GetByPages(
                args => new GetPurchaseOrdersPageRequest
                {
                    Count = args.Count,
                    Offset = args.Offset,
                    PurchaseOrderStates = Optional.New(new[] { PurchaseOrderState.Ordered }.ToIList()),
                    SupplierActorId = Optional.New(_supplier.Id),
                    UpdatedAt = Optional.New(new Qualara.Core.Contract.Api.Range<DateTimeOffset?>(lastRun, null)),
                    PropertiesToLoad = PurchaseOrderProperties.PurchaseOrderItems
                },
                r => _purchaseOrderApiServiceClient.GetPurchaseOrdersPage(r).UnwrapValue());

            cancellationToken.ThrowIfCancellationRequested();

            int createdCount = 0;
            int skippedCount = 0;

            foreach (PurchaseOrder po in orders)
            {
                cancellationToken.ThrowIfCancellationRequested();

                // Checked before the item check, so an order that is already mirrored is reported
                // as such even if it now has no items.
                if (HasMatchingSalesOrder(po.Identifier))
                {
                    AddToJobResult($"Skipping PO {po.Identifier}: matching sales order already exists in head office OU");
                    skippedCount++;
                    continue;
                }

                // Null and empty item lists are both skipped, so no sales order without lines is
                // created.
                if (po.PurchaseOrderItems == null || !po.PurchaseOrderItems.Any())
                {
                    AddToJobResult($"Skipping PO {po.Identifier}: no items");
                    skippedCount++;
                    continue;
                }

                // Only this block is guarded: items are added after the header exists, so if an
                // item fails the exception lands in the catch below and the sales order keeps the
                // items added so far.
                try
                {
                    Qualara.Actors.Web.ServiceClients.Actor customer = ResolveCustomerForPurchaseOrder(po);
                    int salesOrderId = CreateSalesOrderFor(po, customer);
                    AddItemsToSalesOrder(salesOrderId, po);

                    AddToJobResult($"Mirrored PO {po.Identifier} (store OU {po.OrganizationalUnitId}) as sales order id {salesOrderId} for customer '{customer.ActorText}'");
                    createdCount++;
                }
                catch (Exception ex)
                {
                    // Failed orders count neither as created nor as skipped, so total candidates
                    // can exceed created plus skipped.
                    Model.AddError(string.Format(Resource.ErrMirrorPo, po.Identifier, ex.Message), null);
                }
            }

            // Reached only when no exception escapes the loop; a cancellation leaves the previous
            // timestamp in place, so the same orders are fetched again next time.
            SaveLastRunTime(runStartTime);

            AddToJobResult($"Done. Created {createdCount}, skipped {skippedCount}, total candidates {orders.Count}");
        }

        /// <summary>
        /// Resolves the customer for the given purchase order based on the purchase order's organizational
        /// unit. The mapping between OU display name and customer identifier is mandatory — no default exists.
        /// </summary>
        private Qualara.Actors.Web.ServiceClients.Actor ResolveCustomerForPurchaseOrder(PurchaseOrder purchaseOrder)
        {
            // Lookup by the purchase order's own OU id; the dictionary holds only OUs named in the
            // mapping.
            if (_customerByStoreOrganizationalUnitId.TryGetValue(purchaseOrder.OrganizationalUnitId, out var customer))
            {
                return customer;
            }

            // Thrown inside the per-order try block, so an unmapped store fails just that purchase
            // order.
            throw new InvalidOperationException(
                $"No customer is mapped for store organizational unit id {purchaseOrder.OrganizationalUnitId}. " +
                $"Add an entry to {CreateSalesOrderFromPurchaseOrderSettingNames.OrganizationalUnitToCustomerMapping}.");
        }

        private void ResolveSupplier(StepSettings stepSettings)
        {
            string supplierIdentifier = stepSettings.GetParameterValue(CreateSalesOrderFromPurchaseOrderSettingNames.SupplierIdentifier);
            if (string.IsNullOrEmpty(supplierIdentifier))
            {
                throw new ArgumentException(CreateSalesOrderFromPurchaseOrderSettingNames.SupplierIdentifier + " must be provided");
            }

            // Looks the identifier up with the Supplier role and takes the first result; no result
            // means the supplier cannot be used.
            var supplier = _actorApiServiceClient
                .GetActorsByIdentifiersCompat(new Qualara.Actors.Web.ServiceClients.GetActorsByIdentifiersRequest
                {
                    Identifiers = new[] { supplierIdentifier },
                    RoleSystemName = "Supplier",
                    PropertiesToLoad = Qualara.Actors.Web.ServiceClients.ActorProperties.FieldSet
                })
                .UnwrapValues()
                .FirstOrDefault();

            _supplier = supplier ?? throw new InvalidOperationException("Cannot resolve supplier with identifier " + supplierIdentifier);
        }

        private void ResolveHeadOfficeOrganizationalUnit(StepSettings stepSettings, IList<Qualara.Security.Web.ServiceClients.OrganizationalUnit> accessibleOus)
        {
            string displayName = stepSettings.GetParameterValue(CreateSalesOrderFromPurchaseOrderSettingNames.HeadOfficeOrganizationalUnitDisplayName);
            if (string.IsNullOrEmpty(displayName))
            {
                throw new ArgumentException(CreateSalesOrderFromPurchaseOrderSettingNames.HeadOfficeOrganizationalUnitDisplayName + " must be provided");
            }

            // Exact, case-sensitive display name match; SingleOrDefault throws if two accessible
            // OUs share the name.
            var ou = accessibleOus.SingleOrDefault(o => o.DisplayName == displayName);
            if (ou == null)
            {
                throw new InvalidOperationException("Cannot resolve organizational unit '" + displayName + "'");
            }

            _headOfficeOrganizationalUnitId = ou.Id;
        }

        private void ResolveSalesOrderType(StepSettings stepSettings)
        {
            string systemName = stepSettings.GetParameterValue(CreateSalesOrderFromPurchaseOrderSettingNames.SalesOrderTypeSystemName);
            // An empty value is allowed here, unlike the other settings, and means no type.
            if (string.IsNullOrEmpty(systemName))
            {
                _salesOrderTypeId = null;
                return;
            }

            // All types are loaded and filtered locally; SingleOrDefault throws if two types share
            // the system name.
            var type = _salesOrderTypeApiServiceClient
                .GetSalesOrderTypes(new GetSalesOrderTypesRequest())
                .UnwrapValues()
                .SingleOrDefault(t => t.SystemName == systemName);

            if (type == null)
            {
                throw new InvalidOperationException("Cannot resolve sales order type with system name " + systemName);
            }

            _salesOrderTypeId = type.Id;
        }

        /// <summary>
        /// Parses and resolves the mandatory mapping of store organizational unit display names to
        /// customer identifiers. Every OU display name and every customer identifier mentioned in the
        /// mapping must resolve, otherwise an error is raised.
        /// </summary>
        private void ResolveCustomerMapping(StepSettings stepSettings, IList<Qualara.Security.Web.ServiceClients.OrganizationalUnit> accessibleOus)
        {
            string raw = stepSettings.GetParameterValue(CreateSalesOrderFromPurchaseOrderSettingNames.OrganizationalUnitToCustomerMapping);
            if (string.IsNullOrWhiteSpace(raw))
            {
                throw new ArgumentException(CreateSalesOrderFromPurchaseOrderSettingNames.OrganizationalUnitToCustomerMapping
                    + " must be provided (format: 'StoreOu1=CustomerIdentifier1;StoreOu2=CustomerIdentifier2')");
            }

            IList<System.ValueTuple<string, string>> entries = ParseMapping(raw);

            // Duplicate display names are tolerated here and the first OU wins, unlike head office
            // resolution, which throws on duplicates.
            var ouByDisplayName = accessibleOus
                .GroupBy(o => o.DisplayName)
                .ToDictionary(g => g.Key, g => g.First());

            var resolvedOuIds = new Dictionary<string, int>();
            var unknownOus = new List<string>();
            // Collects every unknown name instead of stopping at the first, so one error message
            // lists them all.
            foreach (var entry in entries)
            {
                string storeOuName = entry.Item1;
                if (ouByDisplayName.TryGetValue(storeOuName, out var ou))
                {
                    resolvedOuIds[storeOuName] = ou.Id;
                }
                else
                {
                    unknownOus.Add(storeOuName);
                }
            }

            if (unknownOus.Any())
            {
                throw new InvalidOperationException("Cannot resolve organizational unit(s) referenced in "
                    + CreateSalesOrderFromPurchaseOrderSettingNames.OrganizationalUnitToCustomerMapping
                    + ": " + string.Join(", ", unknownOus));
            }

            // Several stores may share a customer, e.g. "A=C1;B=C1" requests only C1, in one batch
            // call.
            var distinctCustomerIdentifiers = entries.Select(p => p.Item2).Distinct().ToList();
            var batchResult = _actorApiServiceClient
                .GetActorsByIdentifiersCompat(new Qualara.Actors.Web.ServiceClients.GetActorsByIdentifiersRequest
                {
                    Identifiers = distinctCustomerIdentifiers,
                    RoleSystemName = "Customer",
                    PropertiesToLoad = Qualara.Actors.Web.ServiceClients.ActorProperties.FieldSet
                })
                .UnwrapValue();

            // Failed per-identifier results are dropped here and then reported as unknown below.
            var customersByIdentifier = batchResult
                .Where(r => r.IsSuccess())
                .ToDictionary(r => r.Key, r => r.UnwrapValue());

            var unknownIdentifiers = distinctCustomerIdentifiers.Where(id => !customersByIdentifier.ContainsKey(id)).ToList();

            if (unknownIdentifiers.Any())
            {
                throw new InvalidOperationException("Cannot resolve customer identifier(s) referenced in "
                    + CreateSalesOrderFromPurchaseOrderSettingNames.OrganizationalUnitToCustomerMapping
                    + ": " + string.Join(", ", unknownIdentifiers));
            }

            // Keys are unique because ParseMapping rejects repeated names and each distinct
            // display name resolves to a different OU.
            _customerByStoreOrganizationalUnitId = entries.ToDictionary(
                p => resolvedOuIds[p.Item1],
                p => customersByIdentifier[p.Item2]);
        }

        /// <summary>
        /// Splits on ';', trims, and splits each entry at its first '='. Example: " Store A = C1 ;;
        /// Store B=C2" gives ("Store A","C1") and ("Store B","C2"), and "A=B=C" gives customer
        /// "B=C".
        /// </summary>
        private static IList<System.ValueTuple<string, string>> ParseMapping(string raw)
        {
            var result = new List<System.ValueTuple<string, string>>();
            var ouSeen = new HashSet<string>(StringComparer.Ordinal);
            var entries = raw.Split(';');
            foreach (var entry in entries)
            {
                string trimmedEntry = entry.Trim();
                // Empty segments from doubled or trailing ';' are ignored.
                if (trimmedEntry.Length == 0)
                {
                    continue;
                }

                int separator = trimmedEntry.IndexOf('=');
                // Rejects a missing '=' (-1), a leading '=' such as "=C1" (0), and a trailing '='
                // such as "A=".
                if (separator <= 0 || separator == trimmedEntry.Length - 1)
                {
                    throw new ArgumentException("Invalid mapping entry '" + trimmedEntry + "'. Expected format: 'StoreOuDisplayName=CustomerIdentifier'.");
                }

                string storeOuName = trimmedEntry.Substring(0, separator).Trim();
                string customerIdentifier = trimmedEntry.Substring(separator + 1).Trim();
                if (storeOuName.Length == 0 || customerIdentifier.Length == 0)
                {
                    throw new ArgumentException("Invalid mapping entry '" + trimmedEntry + "'. Both store OU and customer identifier are required.");
                }

                // Ordinal comparison, so "Store" and "store" count as different OUs.
                if (!ouSeen.Add(storeOuName))
                {
                    throw new ArgumentException("Duplicate store organizational unit '" + storeOuName + "' in mapping.");
                }

                result.Add((storeOuName, customerIdentifier));
            }

            // Input such as ";;" passes the whitespace check in the caller but yields no entries.
            if (result.Count == 0)
            {
                throw new ArgumentException("Mapping is empty after parsing.");
            }

            return result;
        }

        private bool HasMatchingSalesOrder(string purchaseOrderIdentifier)
        {
            // Only the first page of up to 50 head office sales orders matching the pattern is
            // inspected.
            var salesOrders = _salesOrderApiServiceClient.GetSalesOrdersPage(new GetSalesOrdersPageRequest
            {
                Count = 50,
                Offset = 0,
                OrganizationalUnitIds = Optional.New(new[] { _headOfficeOrganizationalUnitId }.ToIList()),
                RequisitionNumberPattern = Optional.New(purchaseOrderIdentifier),
                PropertiesToLoad = Optional.New(SalesOrderProperties.Basic)
            }).UnwrapValue();

            // RequisitionNumberPattern is a pattern and not necessarily exact — match on equality here.
            return salesOrders.Entries.Any(so => so.RequisitionNumber == purchaseOrderIdentifier);
        }

        private int CreateSalesOrderFor(PurchaseOrder purchaseOrder, Qualara.Actors.Web.ServiceClients.Actor customer)
        {
            // The full name falls back to ActorText when the customer has no organization
            // fieldset.
            var customerDescriptor = new SalesActorDescriptor
            {
                ActorId = customer.Id,
                Identification = customer.ActorText,
                FullName = customer.OrganizationFieldset?.OrganizationName ?? customer.ActorText,
                OrganizationIdentifier = customer.OrganizationFieldset?.OrganizationalIdentifier
            };

            var modelUpdates = new List<IModelUpdateContract<SalesOrder>>
            {
                new SetSalesOrderCustomerDataModelUpdate { Actor = Optional.New<Qualara.Financial.Web.ServiceClients.SalesActorDescriptor?>(customerDescriptor) },
                new ChangeSalesOrderModelUpdate
                {
                    RequisitionNumber = Optional.New(purchaseOrder.Identifier),
                    Subject = Optional.New(purchaseOrder.Subject.IsNullOrEmpty() ? "PO " + purchaseOrder.Identifier : purchaseOrder.Subject)
                }
            };

            var response = _salesOrderApiServiceClient.CreateSalesOrder(new CreateSalesOrderCommand
            {
                OrganizationalUnitId = Optional.New(_headOfficeOrganizationalUnitId),
                SalesOrderTypeId = _salesOrderTypeId.HasValue ? Optional.New(_salesOrderTypeId.Value) : null,
                CreateReason = Optional.New(SalesOrderCreationReason.ExternalConversion),
                ModelUpdates = modelUpdates
            });

            // Failures are thrown and recorded by the per-order catch in ProcessInternal.
            if (response.IsFailed)
            {
                throw new Exception(response.Error?.Message ?? "CreateSalesOrder failed");
            }

            var created = response.UnwrapValue();
            if (created.SalesOrder == null)
            {
                throw new Exception("CreateSalesOrder returned code " + created.Code + " without a sales order reference");
            }

            return created.SalesOrder.Id;
        }

        private void AddItemsToSalesOrder(int salesOrderId, PurchaseOrder purchaseOrder)
        {
            // One call per item, in list order; the first failure stops adding the remaining
            // items.
            foreach (var item in purchaseOrder.PurchaseOrderItems)
            {
                var response = _salesOrderApiServiceClient.AddProductToSalesOrder(new AddProductToSalesOrderCommand
                {
                    SalesOrderId = salesOrderId,
                    OrganizationalUnitId = Optional.New(_headOfficeOrganizationalUnitId),
                    Product = new ProductDescriptorParameter
                    {
                        Kind = ProductDescriptorKind.Id,
                        Id = Optional.New(item.InventoryItemData.ProductId)
                    },
                    Quantity = Optional.New(item.Quantity)
                });

                if (response.IsFailed)
                {
                    throw new Exception("AddProductToSalesOrder failed for product " + item.InventoryItemData.ProductIdentifier + ": " + response.Error?.Message);
                }
            }
        }

        private DateTimeOffset GetLastRunTime()
        {
            DateTimeOffset? storedValue = Registry.GetDateTimeOffset(Settings.DefinitionIdentifier, ActiveSessionInfo.Tenant, ActiveSessionInfo.OrganizationalUnit, BuildRegistryKey());
            // The default is computed in UTC, so a first run covers roughly the last 48 hours.
            return storedValue ?? DateTimeOffset.UtcNow.AddDays(-2);
        }

        private void SaveLastRunTime(DateTimeOffset runStartTime)
        {
            Registry.SetDateTimeOffset(Settings.DefinitionIdentifier, ActiveSessionInfo.Tenant, ActiveSessionInfo.OrganizationalUnit, BuildRegistryKey(), runStartTime);
        }

        private string BuildRegistryKey()
        {
            // The step Guid is appended directly, giving one registry value per step under the
            // same definition, tenant and OU.
            return LastRunRegistryValueName + Settings.ActiveStepSettings.Guid.ToString();
        }
    }
}
