/*
 * Describes a draft product instance by id, identifier and display name. It also holds an optional
 * serial number, registration number, external number and barcode, several flags, and a list of
 * attribute values.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace Qualara.Inventory.Web.ServiceClients
{
    [DebuggerDisplay($"StockProductInstanceDraft Id={{{nameof(Id)}}}")]
    public class StockProductInstanceDraft
    {
        public StockProductInstanceDraft()
        {
            // Starts empty, so attribute values can be added without a null check, though the
            // public setter can still replace the list.
            AttributeValues = new List<StockProductInstanceDraftAttributeValue>();
        }

        public List<StockProductInstanceDraftAttributeValue> AttributeValues { get; set; }

        public string? Barcode { get; set; }

        public int? CommunicationWorkflowTypeId { get; set; }

        public string DisplayName { get; set; } = default!;

        public string? ExternalNumber { get; set; }

        public int Id { get; set; }

        public string Identifier { get; set; } = default!;

        public bool? IsSecondHand { get; set; }

        public bool IsSerialNumberAutomaticallyGenerated { get; set; }

        public bool? IsUsed { get; set; }

        public string? RegistrationNumber { get; set; }

        public string? SerialNumber { get; set; }
    }
}
