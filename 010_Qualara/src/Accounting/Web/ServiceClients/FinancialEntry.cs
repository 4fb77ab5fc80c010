/*
 * Describes one posted financial entry: amount, dates, the account it hits, its appendix and draft
 * origin, VAT data and product-instance links. Related records appear both as ids and as loaded
 * objects (DraftId with Draft, AppendixNo with Appendix). Either side may be absent, depending on
 * what the sender filled in. Reasons and ExternalReference link the entry to other records through
 * SourceId/SourceType pairs.
 */
using Qualara.Core.Contract.Api;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Qualara.Accounting.Web.ServiceClients;

[DebuggerDisplay("FinancialEntry Id={Id}")]
public class FinancialEntry
{
    public int? ActorId { get; set; }
    public string? AlternativeAppendixNumber { get; set; }
    public decimal Amount { get; set; }
    public Appendix Appendix { get; set; }
    public int AppendixNo { get; set; }
    public DateTimeOffset BookedAt { get; set; }
    public ClosingEntryKind? ClosingEntryKind { get; set; }
    public DateTimeOffset CreatedAt { get; set; }
    public FinancialEntryCreationReasonKind? CreationReasonKind { get; set; }
    /// <summary>
    /// The ! only silences the nullable warning; the property starts at the type's default and
    /// holds no instance until it is assigned.
    /// </summary>
    public CurrencyEntryInfo Currency { get; set; } = default!;
    public string Description { get; set; }
    public Draft Draft { get; set; }
    public DraftEntry DraftEntry { get; set; }
    public int DraftId { get; set; }
    public DateTimeOffset? DueDate { get; set; }
    public EntryType EntryType { get; set; }
    public FinancialEntryExternalReference? ExternalReference { get; set; }
    public FinancialAccount FinancialAccount { get; set; }
    public DateTimeOffset FinancialDate { get; set; }
    public int Id { get; set; }
    public string InvoiceIdentifier { get; set; }
    public int OrganizationalUnitId { get; set; }
    public ProductInstanceEntryKind? ProductInstanceEntryKind { get; set; }
    public int? ProductInstanceId { get; set; }
    public string ProductInstanceSerialNumber { get; set; }
    /// <summary>
    /// Starts as an empty list so a new entry can be iterated without a null check; assigning null
    /// afterwards is still possible.
    /// </summary>
    public IList<FinancialEntryReasonReference> Reasons { get; set; } = new List<FinancialEntryReasonReference>();
    public int? RelatedProductInstanceId { get; set; }
    /// <summary>
    /// Typed as the IAccount interface, unlike FinancialAccount above, so it can hold any account
    /// implementation.
    /// </summary>
    public IAccount SourceFinancialAccount { get; set; }
    public NullableTraceInfo VatSettledInfo { get; set; } = default!;
    public VatType VatType { get; set; }
}
