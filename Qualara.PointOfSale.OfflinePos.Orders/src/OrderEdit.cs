/*
 * Holds an editable order or quote as mutable header fields, a free-form value map and a list of
 * order lines, and decides whether it may still be changed. Copy makes a duplicate whose lines,
 * value map and rule id list are new collections. TakeHeaderFrom builds on Copy to pull the header
 * fields from another order, while this order keeps its own lines, quote id, operator and unique
 * id. VAT exemption is state shared between the order and its lines: SetExemptVat pushes the
 * order's flag to unlocked lines, and FitNewLine marks a new line exempt when the order is exempt.
 * IsQuote decides which state IsEditable checks: a quote is judged by QuoteState and an order by
 * State, and a null state counts as editable in both cases.
 */
using Qualara.Financial.Web.ServiceClients;
namespace Qualara.PointOfSale.OfflinePos.Orders;

/// <summary>
/// Redigerbar bild av en order: fält och orderrader.
/// </summary>
public sealed class OrderEdit
{
    public int? Id { get; set; }
    public string? Identifier { get; set; }
    public SalesOrderState? State { get; set; }
    public string? StateName { get; set; }
    public int TypeId { get; set; }
    public int? OrganizationalUnitId { get; set; }
    public int? CustomerId { get; set; }
    public string? CustomerName { get; set; }
    public string? Email { get; set; }
    public string? Phone { get; set; }
    public string? RequisitionNumber { get; set; }
    public string? CustomerReferenceNumber { get; set; }
    public int? ProductInstanceId { get; set; }
    public int? ProductInstanceProductId { get; set; }
    public int? ProductInstanceVariantId { get; set; }
    public string? ProductInstanceText { get; set; }

    public string? Subject { get; set; }

    public int? AssigneeUserId { get; set; }

    public string? AssigneeName { get; set; }

    public int? TaskTypeId { get; set; }

    public int? TaskStateId { get; set; }

    public DateTimeOffset? TaskStart { get; set; }

    public DateTimeOffset? TaskEnd { get; set; }

    public string? TaskDescription { get; set; }
    public DateTimeOffset? PromisedAt { get; set; }
    public string? PublicNote { get; set; }
    public string? InternalNote { get; set; }
    /// <summary>
    /// Setting this property directly changes no line; SetExemptVat sets it and carries the change
    /// to the unlocked lines.
    /// </summary>
    public bool IsExemptVat { get; set; }
    /// <summary>
    /// TakeHeaderFrom leaves this id untouched, while Copy carries it over.
    /// </summary>
    public int? SalesOrderQuoteId { get; set; }
    public int? CurrencyId { get; set; }
    public decimal? ExchangeRate { get; set; }
    public OrderPaymentTerm? PaymentTerm { get; set; }
    public bool IsPaymentTermManual { get; set; }
    public decimal? MaxTotal { get; set; }
    public DateTimeOffset? InvoiceDate { get; set; }
    public int? OtherPayerId { get; set; }
    public string? OtherPayerName { get; set; }
    public OrderAddress? DeliveryAddress { get; set; }
    public int? ParentOrderId { get; set; }
    public string? ParentOrderIdentifier { get; set; }
    public int? CollectAtUnitId { get; set; }

    /// <summary>
    /// Copy and TakeHeaderFrom put the entries into a new dictionary, but the stored values
    /// themselves are not duplicated.
    /// </summary>
    public Dictionary<string, object?> Values { get; init; } = new();

    /// <summary>
    /// These lines are not part of the header: TakeHeaderFrom never touches them, and Copy replaces
    /// each one with the line's own Copy.
    /// </summary>
    public List<OrderLineEdit> Lines { get; init; } = new();
    public List<int> AppliedProductRuleIds { get; init; } = new();
    public bool IsQuote { get; set; }
    public SalesOrderQuoteState? QuoteState { get; set; }
    /// <summary>
    /// TakeHeaderFrom keeps this operator rather than taking the other order's.
    /// </summary>
    public int? OperatorUserId { get; set; }

    /// <summary>
    /// The unique id a create of this order or quote is sent with, the same on every retry, so
    /// Sapera finds a retried create a duplicate instead of making a second one. A copy gets an id
    /// of its own.
    /// </summary>
    public Guid UniqueId { get; set; } = Guid.NewGuid();

    /// <summary>Om ordern kan ändras.</summary>
    public bool IsEditable
        => IsQuote ? QuoteState is null or SalesOrderQuoteState.Draft
                     : State is null or SalesOrderState.Draft or SalesOrderState.InProgress
                                or SalesOrderState.WorkDone;

    /// <summary>
    /// Tar över orderhuvudet från en annan order — allt utom raderna, offertens id
    /// och operatören.
    /// </summary>
    public void TakeHeaderFrom(OrderEdit other)
    {
        // Reading from a copy keeps the later clear-then-fill steps correct when other is this
        // same object; without it, clearing Values and AppliedProductRuleIds would also empty the
        // source being read, and both would end up empty.
        var t = other.Copy();
        (Id, Identifier, State, StateName, TypeId, OrganizationalUnitId, IsQuote, QuoteState)
            = (t.Id, t.Identifier, t.State, t.StateName, t.TypeId, t.OrganizationalUnitId,
               t.IsQuote, t.QuoteState);
        (CustomerId, CustomerName, Email, Phone, RequisitionNumber, CustomerReferenceNumber)
            = (t.CustomerId, t.CustomerName, t.Email, t.Phone, t.RequisitionNumber,
               t.CustomerReferenceNumber);
        (ProductInstanceId, ProductInstanceProductId, ProductInstanceVariantId, ProductInstanceText)
            = (t.ProductInstanceId, t.ProductInstanceProductId, t.ProductInstanceVariantId,
               t.ProductInstanceText);
        (Subject, PromisedAt, TaskDescription, AssigneeUserId, AssigneeName, TaskTypeId,
         TaskStateId, TaskStart, TaskEnd)
            = (t.Subject, t.PromisedAt, t.TaskDescription, t.AssigneeUserId, t.AssigneeName,
               t.TaskTypeId, t.TaskStateId, t.TaskStart, t.TaskEnd);
        (PublicNote, InternalNote, IsExemptVat)
            = (t.PublicNote, t.InternalNote, t.IsExemptVat);
        (PaymentTerm, IsPaymentTermManual, MaxTotal, InvoiceDate)
            = (t.PaymentTerm, t.IsPaymentTermManual, t.MaxTotal, t.InvoiceDate);
        (OtherPayerId, OtherPayerName, DeliveryAddress)
            = (t.OtherPayerId, t.OtherPayerName, t.DeliveryAddress);
        (ParentOrderId, ParentOrderIdentifier, CollectAtUnitId)
            = (t.ParentOrderId, t.ParentOrderIdentifier, t.CollectAtUnitId);
        (CurrencyId, ExchangeRate) = (t.CurrencyId, t.ExchangeRate);
        // The list is cleared and refilled in place because the property is init-only, so any
        // reference already held to this list sees the new ids.
        AppliedProductRuleIds.Clear();
        AppliedProductRuleIds.AddRange(t.AppliedProductRuleIds);
        // The value map is refilled in place the same way, so keys that exist only on this order
        // are dropped.
        Values.Clear();
        foreach (var (key, value) in t.Values)
            Values[key] = value;
    }

    /// <summary>
    /// Sätter orderns momsfrihet och för över den till de olåsta rader som avviker.
    /// När momsfriheten tas bort får raden sin sats från <paramref name="vatRateOf"/>.
    /// </summary>
    public void SetExemptVat(bool exempt, Func<OrderLineEdit, decimal> vatRateOf)
    {
        // The order's flag changes even when no line does, so lines added later through FitNewLine
        // follow the new value.
        IsExemptVat = exempt;
        // Locked lines and lines whose flag already matches are skipped, so vatRateOf is called
        // only for unlocked exempt lines, and only when exemption is removed. For example, with
        // one locked line, one non-exempt line and one exempt line, SetExemptVat(false, f) calls f
        // once, for the exempt unlocked line. When exempting, each line gets its own current
        // VatRate back.
        foreach (var line in Lines.Where(it => !it.IsLocked && it.IsExemptVat != exempt))
            line.SetExemptVat(exempt, exempt ? line.VatRate
                                             : vatRateOf(line));
    }

    /// <summary>
    /// Gör en ny orderrad momsfri om ordern är momsfri.
    /// </summary>
    public void FitNewLine(OrderLineEdit line)
    {
        // Exemption is only ever added here: on a non-exempt order, a new line that is already
        // exempt stays exempt.
        if (IsExemptVat && !line.IsExemptVat) line.SetExemptVat(true, line.VatRate);
    }

    /// <summary>
    /// Every property except UniqueId is assigned, so the copy gets a fresh Guid from the property
    /// initializer. The lines, value map and rule ids are new collections, so adding or removing
    /// entries on either object does not affect the other.
    /// </summary>
    public OrderEdit Copy() => new()
    {
        Id = Id,
        Identifier = Identifier,
        State = State,
        StateName = StateName,
        TypeId = TypeId,
        OrganizationalUnitId = OrganizationalUnitId,
        CustomerId = CustomerId,
        CustomerName = CustomerName,
        Email = Email,
        Phone = Phone,
        RequisitionNumber = RequisitionNumber,
        CustomerReferenceNumber = CustomerReferenceNumber,
        ProductInstanceId = ProductInstanceId,
        ProductInstanceProductId = ProductInstanceProductId,
        ProductInstanceVariantId = ProductInstanceVariantId,
        ProductInstanceText = ProductInstanceText,
        Subject = Subject,
        PromisedAt = PromisedAt,
        TaskDescription = TaskDescription,
        AssigneeUserId = AssigneeUserId,
        AssigneeName = AssigneeName,
        TaskTypeId = TaskTypeId,
        TaskStateId = TaskStateId,
        TaskStart = TaskStart,
        TaskEnd = TaskEnd,
        PublicNote = PublicNote,
        InternalNote = InternalNote,
        IsExemptVat = IsExemptVat,
        SalesOrderQuoteId = SalesOrderQuoteId,
        CurrencyId = CurrencyId,
        ExchangeRate = ExchangeRate,
        PaymentTerm = PaymentTerm,
        IsPaymentTermManual = IsPaymentTermManual,
        MaxTotal = MaxTotal,
        InvoiceDate = InvoiceDate,
        OtherPayerId = OtherPayerId,
        OtherPayerName = OtherPayerName,
        DeliveryAddress = DeliveryAddress,
        ParentOrderId = ParentOrderId,
        ParentOrderIdentifier = ParentOrderIdentifier,
        CollectAtUnitId = CollectAtUnitId,
        IsQuote = IsQuote,
        QuoteState = QuoteState,
        OperatorUserId = OperatorUserId,
        Values = new Dictionary<string, object?>(Values),
        Lines = Lines.Select(it => it.Copy()).ToList(),
        AppliedProductRuleIds = AppliedProductRuleIds.ToList()
    };
}
