// Generated
#nullable disable

using System;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Holds one product instance draft as a settable data shape, with its attribute values kept in a
/// child list. The debugger shows it by Id; an instance with Id 42 appears as
/// "PurchaseProductInstanceDraft Id=42".
/// </summary>
[System.Diagnostics.DebuggerDisplay($$"""PurchaseProductInstanceDraft Id={{{nameof(Id)}}}""")]
public class PurchaseProductInstanceDraft
{
    public System.Collections.Generic.List<PurchaseProductInstanceDraftAttributeValue> AttributeValues { get; set; }

    public string Barcode { get; set; }

    public int? CommunicationWorkflowTypeId { get; set; }

    public string DisplayName { get; set; }

    public string ExternalNumber { get; set; }

    public int Id { get; set; }

    public string Identifier { get; set; }

    public bool? IsSecondHand { get; set; }

    public bool IsSerialNumberAutomaticallyGenerated { get; set; }

    public bool? IsUsed { get; set; }

    public string RegistrationNumber { get; set; }

    public string SerialNumber { get; set; }

    public Guid UniqueId { get; set; }

    public PurchaseProductInstanceDraft()
    {
        // AttributeValues starts as an empty list, so callers can add to it at once; it is only
        // null if someone assigns null later.
        this.AttributeValues = new System.Collections.Generic.List<PurchaseProductInstanceDraftAttributeValue>();
    }
}
