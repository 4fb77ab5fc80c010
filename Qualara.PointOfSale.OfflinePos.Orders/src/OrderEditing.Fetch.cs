using Qualara.Core.Contract.Api.EavFields.Entities;
using Qualara.Financial.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components.Forms;

namespace Qualara.PointOfSale.OfflinePos.Orders;

/// <summary>
/// Loads one sales order and shapes it for editing.
/// </summary>
public sealed partial class OrderEditing
{
    /// <summary>
    /// Fetches the order by id and maps it to an <see cref="OrderEdit"/>. returns null when the order is not found. Any failure propagates.
    /// </summary>
    public async Task<OrderEdit?> FetchAsync(int id)
    {
        // The fetch runs through _session.CallAsync, so its errors reach the caller unchanged. The user
        // name lookup for the assignee is a second awaited call made while the model is being
        // built.
        var order = await _session.CallAsync(new OrderLoader { id = id }.LoadOrderAsync, nameof(FetchAsync));
        // A missing order yields null before any mapping runs, so callers must handle null rather
        // than expect an empty model.
        if (order == null) return null;
        // Eav field ids to system names, so the field values can be keyed by system name
        var systemNames = (order.Type?.Fields ?? [])
            .Where(it => it.EavField != null).ToDictionary(it => it.EavField!.Id, it => it.EavField!.SystemName);
        // Unmapped field values are dropped instead of failing: a value whose EavFieldId has no
        // system name is filtered out before the dictionary is built. Lines are sorted by their
        // Order value. The other payer and parent identifiers are read only when the matching id
        // is present, so a payer or parent without an id leaves both fields null. A payment term
        // with a null or empty identifier yields no term at all.
        return new OrderEdit
        {
            Id = order.Id,
            Identifier = order.Identifier,
            State = order.State,
            StateName = Texts.L(StateNames.GetValueOrDefault((int)order.State, order.State.ToString())),
            TypeId = order.Type?.Id ?? 0,
            OrganizationalUnitId = order.OrganizationalUnitId,
            CustomerId = order.Customer?.ActorId,
            CustomerName = order.Customer?.FullName,
            AppliedProductRuleIds = (order.AppliedProductRules ?? []).Select(it => it.SalesOrderProductRuleId).ToList(),
            Email = order.Email,
            Phone = order.PhoneNumber,
            RequisitionNumber = order.RequisitionNumber,
            CustomerReferenceNumber = order.CustomerReferenceNumber,
            ProductInstanceId = order.ProductInstance?.ProductInstanceId,
            ProductInstanceProductId = order.ProductInstance?.ProductId,
            ProductInstanceVariantId = order.ProductInstance?.ProductVariantId,
            ProductInstanceText = order.ProductInstance?.DisplayValue,
            Subject = order.Subject,
            PromisedAt = order.PromisedCompletionDate,
            TaskDescription = order.SalesOrderTask?.Description,
            AssigneeUserId = order.SalesOrderTask?.AssigneeUserId,
            AssigneeName = order.SalesOrderTask?.AssigneeUserId is { } assigneeId ? await UserNameAsync(assigneeId) : null,
            TaskTypeId = order.SalesOrderTask?.TaskTypeId,
            TaskStateId = order.SalesOrderTask?.TaskStateId,
            TaskStart = order.SalesOrderTask?.StartDate,
            TaskEnd = order.SalesOrderTask?.EndDate,
            // the public note prefers the source copy
            PublicNote = order.PublicNoteSource ?? order.PublicNote,
            InternalNote = order.InternalNoteSource ?? order.InternalNote,
            IsExemptVat = order.IsExemptVat,
            PaymentTerm = string.IsNullOrEmpty(order.PaymentTerm?.Identifier) ? null : new OrderPaymentTerm(order.PaymentTerm.Identifier, order.PaymentTerm.PaymentDueDays, order.PaymentTerm.IsRunningMonth),
            IsPaymentTermManual = order.IsPaymentTermChangedManually,
            MaxTotal = order.MaxTotal,
            InvoiceDate = order.InvoiceDate,
            OtherPayerId = order.OtherPayer?.ActorId,
            OtherPayerName = order.OtherPayer?.ActorId != null ? order.OtherPayer.FullName : null,
            DeliveryAddress = Address(order.Address),
            ParentOrderId = order.Parent?.SalesOrderId,
            ParentOrderIdentifier = order.Parent?.SalesOrderId != null ? order.Parent!.Identifier : null,
            CollectAtUnitId = order.CollectAtOrganizationalUnitId,
            Values = (order.EavFieldValues ?? []).Where(value => systemNames.ContainsKey(value.FieldId)).ToDictionary(value => systemNames[value.FieldId], Value),
            Lines = (order.SalesOrderItems ?? []).OrderBy(it => it.Order).Select(Projections.Instance.ToLineEdit).ToList(),
        };
    }
}
