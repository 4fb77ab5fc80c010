/*
 * An IMessage that reports cost price adjustments as two lists, adjustment references and appendix
 * source adjustments. It also carries the common message fields: creation time, event type, log
 * correlation id, metadata record id, sender module, serialized message id and an optional tenant.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Messaging;
using Qualara.Core.Contract.Api.System.Tenant;
using System;
using System.Collections.Generic;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class StockEntryCostPriceAdjustedMessage : IMessage
    {
        public StockEntryCostPriceAdjustedMessage()
        {
            // Both lists start empty, so a new message can be filled without null checks.
            AdjustmentReferences = new List<StockEntryAdjustmentReference>();
            AppendixSourceAdjustments = new List<StockAppendixAdjustmentInfo>();
        }

        public IList<StockEntryAdjustmentReference> AdjustmentReferences { get; set; }

        public IList<StockAppendixAdjustmentInfo> AppendixSourceAdjustments { get; set; }

        public DateTimeOffset CreatedAt { get; set; }

        public string EventType { get; set; } = default!;

        public Guid LogCorrelationId { get; set; }

        public int MetadataRecordId { get; set; }

        public string SenderModule { get; set; } = default!;

        public int SerializedMessageId { get; set; }

        public TenantDescriptor? Tenant { get; set; }
    }
}
