// Generated
#nullable disable

using System;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Holds one attribute value for a draft, keyed by ProductAttributeId, with a separate nullable
/// slot for each value type. Nothing in this class checks that only one slot is filled.
/// </summary>
[System.Diagnostics.DebuggerDisplay($$"""PurchaseProductInstanceDraftAttributeValue Id={{{nameof(Id)}}}""")]
public class PurchaseProductInstanceDraftAttributeValue
{
    public DateTimeOffset? DateValue { get; set; }

    public decimal? DecimalValue { get; set; }

    public int? EntityIdValue { get; set; }

    public int Id { get; set; }

    public int? IntValue { get; set; }

    public string MemoValue { get; set; }

    public int ProductAttributeId { get; set; }

    public string StringValue { get; set; }

    public string UrlValue { get; set; }
}
