/*
 * Compares two snapshots of an order's editable header, before and after, and builds the list of
 * model updates that describe what changed. It also offers lookups the editor needs: order types,
 * a task type for a new order and the product rules matching a set of products. HeaderUpdates
 * works through the groups of header fields in a fixed order: applied rules, operator, customer
 * data, general changes, product instance and task. It then appends the custom field updates from
 * FieldUpdates. Text is compared after Clean, so differences in whitespace alone give no update.
 * The remote lookups run through the session, and the task type and rule lookups turn failed calls
 * into null or partial results.
 */
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.App;
using Qualara.Financial.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Store;
using System.Text.Json;
using F = Qualara.Core.Contract.Api.EavFields;

namespace Qualara.PointOfSale.OfflinePos.Orders;

public sealed partial class OrderEditing
{
    /// <summary>
    /// Only groups with a difference add an update. Inside a group, only the changed members get an
    /// Optional assigned, and the others stay unset. An empty list means nothing differs.
    /// </summary>
    private static List<IModelUpdateContract<SalesOrder>> HeaderUpdates(OrderEdit before, OrderEdit after)
    {
        var updates = new List<IModelUpdateContract<SalesOrder>>();
        // Except works as a set difference, so duplicate ids collapse and rules that disappear
        // from after produce nothing. For example, before [1,2] and after [2,3,3] gives [3].
        var applied = after.AppliedProductRuleIds.Except(before.AppliedProductRuleIds).ToList();
        if (applied is {Count: > 0})
        {
            updates.Add(new MarkSalesOrderProductRulesAppliedModelUpdate {ProductRuleIds = applied });
        }
        // An operator update is only emitted when both sides have an operator and they differ.
        // Moving from no operator to one, or clearing it, adds nothing here.
        if (before.OperatorUserId is not null && after.OperatorUserId is {} operatorUserId && operatorUserId != before.OperatorUserId)
        {
            updates.Add(new SetSalesOrderOperatorUpdate {OperatorUserId = operatorUserId});
        }
        // A single customer update covers all four fields, but it only carries the members that
        // differ.
        if (after.CustomerId != before.CustomerId || after.Email != before.Email || after.Phone != before.Phone || after.DeliveryAddress != before.DeliveryAddress)
        {
            var customer = new SetSalesOrderCustomerDataModelUpdate();
            if (after.CustomerId != before.CustomerId)
            {
                // A cleared customer sends an Optional whose Value is null. A missing name becomes
                // an empty FullName.
                customer.Actor = new Optional<SalesActorDescriptor>{Value = after.CustomerId is {} customerId
                    ? new SalesActorDescriptor{ActorId = customerId, FullName = after.CustomerName ?? "" }
                    : null};
            }
            if (after.DeliveryAddress != before.DeliveryAddress)
            {
                customer.Address = new Optional<AddressDescriptor?> {Value = Descriptor(after.DeliveryAddress)};
            }
            if (after.Email != before.Email)
            {
                customer.Email = new Optional<string?> {Value = Clean(after.Email)};
            }
            if (after.Phone != before.Phone)
            {
                customer.Phone = new Optional<string?> {Value = Clean(after.Phone)};
            }
            updates.Add(customer);
        }
        var change = new ChangeSalesOrderModelUpdate();
        var changed = false;
        // Comparing cleaned values means "  A " and "A" count as equal, and so do null and "   ".
        // The closure sets changed so that the update is only added when something was written.
        void Text(string? was, string? now, Action<Optional<string?>?> set)
        {
            if (Clean(was) == Clean(now))
            {
                return;
            }
            set(new Optional<string?> {Value = Clean(now)});
            changed = true;
        }
        Text(before.Subject, after.Subject, v => change.Subject = v);
        Text(before.RequisitionNumber, after.RequisitionNumber, v => change.RequisitionNumber = v);
        Text(before.CustomerReferenceNumber, after.CustomerReferenceNumber, v => change.CustomerReferenceNumber = v);
        Text(before.PublicNote, after.PublicNote, v => change.PublicNoteSource = v);
        Text(before.InternalNote, after.InternalNote, v => change.InternalNoteSource = v);
        // The remaining scalar fields compare raw values, so any difference is sent, including a
        // change to or from null.
        if (after.PromisedAt != before.PromisedAt)
        {
            change.PromisedCompletionDate = new Optional<DateTimeOffset?> {Value = after.PromisedAt};
            changed = true;
        }
        if (after.IsExemptVat != before.IsExemptVat)
        {
            change.IsExemptVat = Optional.ToOptional(after.IsExemptVat);
            changed = true;
        }
        if (after.PaymentTerm != before.PaymentTerm || after.IsPaymentTermManual != before.IsPaymentTermManual)
        {
            // A null term still sends a PaymentTermInfo object, with an empty Identifier. The
            // manual flag is sent together with the term whenever either of the two changes.
            change.PaymentTerm = Optional.ToOptional(after.PaymentTerm is {} term
                ? new PaymentTermInfo{Identifier = term.Identifier, PaymentDueDays = term.Days, IsRunningMonth = term.IsRunningMonth}
                : new PaymentTermInfo{Identifier = ""});
            change.IsPaymentTermChangedManually = Optional.ToOptional(after.IsPaymentTermManual);
            changed = true;
        }
        if (after.MaxTotal != before.MaxTotal)
        {
            change.MaxTotal = new Optional<decimal?> {Value = after.MaxTotal};
            changed = true;
        }
        if (after.InvoiceDate != before.InvoiceDate)
        {
            change.InvoiceDate = new Optional<DateTimeOffset?> {Value = after.InvoiceDate};
            changed = true;
        }
        if (after.CollectAtUnitId != before.CollectAtUnitId)
        {
            change.CollectAtOrganizationalUnitId = new Optional<int?> {Value = after.CollectAtUnitId};
            changed = true;
        }
        if (before.Id is not null && after.OrganizationalUnitId is {} unitId && unitId != before.OrganizationalUnitId)
        {
            change.OrganizationalUnitId = Optional.ToOptional(unitId);
            changed = true;
        }
        if (after.OtherPayerId != before.OtherPayerId)
        {
            change.OtherPayer = new Optional<SalesActorDescriptor?> {Value = after.OtherPayerId is {} payerId
                ? new SalesActorDescriptor{ActorId = payerId, FullName = after.OtherPayerName ?? "" }
                : null};
            changed = true;
        }
        if (after.ParentOrderId != before.ParentOrderId)
        {
            change.ParentSalesOrder = new Optional<ParentSalesOrder?> {Value = after.ParentOrderId is {} parentId
                ? new ParentSalesOrder{SalesOrderId = parentId, Identifier = after.ParentOrderIdentifier ?? "" }
                : null};
            changed = true;
        }
        if (before.Id is not null && after.TypeId != before.TypeId)
        {
            change.SalesOrderTypeId = Optional.ToOptional(after.TypeId);
            changed = true;
        }
        // The change update is only added when at least one Text call or scalar branch set
        // changed.
        if (changed)
        {
            updates.Add(change);
        }
        // A cleared instance sends a null ProductInstance. Product and variant ids are passed
        // through as they are.
        if (after.ProductInstanceId != before.ProductInstanceId)
        {
            updates.Add(new SetSalesOrderProductInstanceModelUpdate
            {
                ProductInstance = after.ProductInstanceId is {} instanceId
                    ? new SalesProductInstanceReference
                    {
                        ProductInstanceId = instanceId,
                        ProductId = after.ProductInstanceProductId,
                        ProductVariantId = after.ProductInstanceVariantId,
                        DisplayValue = after.ProductInstanceText ?? "",
                    }
                    : null,
            });
        }
        // The description is compared in cleaned form, so a whitespace-only edit does not trigger
        // the task update on its own.
        if (Clean(after.TaskDescription) != Clean(before.TaskDescription) || after.AssigneeUserId != before.AssigneeUserId
            || after.TaskStart != before.TaskStart || after.TaskEnd != before.TaskEnd
            || after.TaskTypeId != before.TaskTypeId || after.TaskStateId != before.TaskStateId)
        {
            var task = new ChangeSalesOrderTaskModelUpdate();
            if (after.TaskTypeId != before.TaskTypeId)
            {
                task.TaskTypeId = new Optional<int?> {Value = after.TaskTypeId};
            }
            if (Clean(after.TaskDescription) != Clean(before.TaskDescription))
            {
                task.Description = new Optional<string?> {Value = Clean(after.TaskDescription)};
            }
            if (after.AssigneeUserId != before.AssigneeUserId)
            {
                task.AssigneeUserId = new Optional<int?> {Value = after.AssigneeUserId};
            }
            if (after.TaskStateId != before.TaskStateId)
            {
                task.TaskStateId = new Optional<int?> {Value = after.TaskStateId};
            }
            if (after.TaskStart != before.TaskStart)
            {
                task.StartDate = new Optional<DateTimeOffset?> {Value = after.TaskStart};
            }
            if (after.TaskEnd != before.TaskEnd)
            {
                task.EndDate = new Optional<DateTimeOffset?> {Value = after.TaskEnd};
            }
            updates.Add(task);
        }
        // Custom field updates always come after the header updates in the returned list.
        updates.AddRange(FieldUpdates(before, after));
        return updates;
    }
    /// <summary>
    /// Only keys in after.Values are visited, so a key present only in before yields no update.
    /// </summary>
    private static List<F.ModelUpdates.SetEavValueModelUpdateBase> FieldUpdates(OrderEdit before, OrderEdit after)
    {
        var updates = new List<F.ModelUpdates.SetEavValueModelUpdateBase>();
        foreach (var (name, value) in after.Values)
        {
            // A key missing from before reads as null, so a new key whose value is null is
            // skipped. Other values are compared with object.Equals.
            if (Equals(before.Values.GetValueOrDefault(name), value))
            {
                continue;
            }
            // The null case comes first and gives a clear. A memo or string that is empty or
            // whitespace also gives a clear, and a string is trimmed before it is set. Any other
            // runtime type throws, naming the field, and this stops the whole HeaderUpdates call.
            F.ModelUpdates.SetEavValueModelUpdateBase update = value switch
            {
                null => new F.ModelUpdates.ClearEavValueModelUpdate(),
                bool boolean => new F.ModelUpdates.SetBooleanEavValueModelUpdate {Value = boolean},
                int number => new F.ModelUpdates.SetIntEavValueModelUpdate {Value = number},
                decimal dec => new F.ModelUpdates.SetDecimalEavValueModelUpdate {Value = dec},
                DateTimeOffset date => new F.ModelUpdates.SetDateTimeEavValueModelUpdate {Value = date},
                OrderOption option => new F.ModelUpdates.SetOptionsEavValueModelUpdate {Value = option.Id},
                OrderMemo memo => string.IsNullOrWhiteSpace(memo.Text) ? new F.ModelUpdates.ClearEavValueModelUpdate() : new F.ModelUpdates.SetMemoEavFieldValueModelUpdate {Value = memo.Text},
                string text => string.IsNullOrWhiteSpace(text) ? new F.ModelUpdates.ClearEavValueModelUpdate() : new F.ModelUpdates.SetStringEavValueModelUpdate {Value = text.Trim()},
                _ => throw new InvalidOperationException(Texts.LF("Feltet {0} har en værdi kassen ikke kan gemme", name)),
            };
            update.FieldSystemName = name;
            updates.Add(update);
        }
        return updates;
    }
    /// <summary>
    /// Maps null, empty and whitespace to null and trims everything else. For example, "  x "
    /// becomes "x".
    /// </summary>
    private static string? Clean(string? text) => string.IsNullOrWhiteSpace(text) ? null : text.Trim();
    private static string? Blank(string? text) => OrderLineChanges.Blank(text);
    /// <summary>
    /// Results go through CachedAsync under the key "types". GetValueOrDefault and OfType drop
    /// entries that yield no SalesOrderType. The rest are sorted by Order before Type maps them.
    /// </summary>
    public Task<IReadOnlyList<OrderTypeInfo>> TypesAsync()
        => CachedAsync<IReadOnlyList<OrderTypeInfo>>("types", async () => await _session.CallAsync(async clients =>
            (await ((IQualaraAppContainer)clients).Resolve<ISalesOrderTypeApiServiceAsyncClient>().GetSalesOrderTypesAsync(new GetSalesOrderTypesRequest()))
                .UnwrapValue().Select(it => it.GetValueOrDefault()).OfType<SalesOrderType>().OrderBy(it => it.Order).Select(Type).ToList()));
    /// <summary>
    /// A default task type on the order type wins without any remote call.
    /// </summary>
    public async Task<int?> TaskTypeForNewOrderAsync(OrderTypeInfo type, int organizationalUnitId)
    {
        if (type.DefaultTaskTypeId is {} defaultTaskTypeId)
        {
            return defaultTaskTypeId;
        }
        try
        {
            // The key includes the unit id, so each organizational unit gets its own entry.
            return await CachedAsync($"defaulttasktype:{organizationalUnitId}",
                () => TaskTypeForNewOrderAsync(organizationalUnitId));
        }
        catch (OfflineException)
        {
            // Being offline gives no task type instead of an error, so a new order can still be
            // created.
            return null;
        }
    }
    public async Task<IReadOnlyList<ProductRuleInfo>> MatchingProductRulesAsync(int orderTypeId, IReadOnlyCollection<int> productIds, int? taskTypeId = null)
    {
        var rules = new List<ProductRuleInfo>();
        try
        {
            // Distinct removes repeated product ids before paging. Each chunk of at most
            // UserPageSize ids is one remote call, and the calls run one after another.
            foreach (var chunk in productIds.Distinct().Chunk(UserPageSize))
            {
                rules.AddRange(await _session.CallAsync(async clients => (await ((IQualaraAppContainer)clients).Resolve<ISalesOrderProductRuleApiServiceAsyncClient>().GetMatchingSalesOrderProductRulesAsync(new GetMatchingSalesOrderProductRulesRequest
                {
                    SalesOrderTypeId = orderTypeId,
                    ProductIds = chunk,
                    TaskTypeId = taskTypeId is {} type ? Optional.ToOptional(type) : null,
                })).UnwrapValue().Select(it => new ProductRuleInfo(it.Id, it.DisplayName, it.RequiresTaskType, it.RequiresAssignee,
                    (it.ProductsToAdd ?? []).Select(add => add.ProductId).ToList(), it.MakesAssigneeOperator)).ToList()));
            }
        }
        catch (MisaviaCallException)
        {
            // Tilbuddet kommer aldrig til at hænge på reglerne.
        }
        // The same rule can match products in several chunks, so duplicates are removed by Id,
        // keeping the first one seen.
        return rules.DistinctBy(it => it.Id).ToList();
    }
}
