/*
 * An IMessage that carries a stock metadata record along with creation time, event type, sender
 * module, serialized message id and an optional tenant.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Messaging;
using Qualara.Core.Contract.Api.System.Tenant;
using System;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class StockMetadataRecordCreatedMessage : IMessage
    {
        public DateTimeOffset CreatedAt { get; set; }

        public string EventType { get; set; } = default!;

        public StockMetadataRecord MetadataRecord { get; set; } = default!;

        public string SenderModule { get; set; } = default!;

        public int SerializedMessageId { get; set; }

        public TenantDescriptor? Tenant { get; set; }
    }
}
