/*
 * An IMessage with only the common fields: creation time, event type, sender module, serialized
 * message id and an optional tenant. It carries no mapping data of its own.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Messaging;
using Qualara.Core.Contract.Api.System.Tenant;
using System;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class StockOuMappingChangedMessage : IMessage
    {
        public DateTimeOffset CreatedAt { get; set; }

        public string EventType { get; set; } = default!;

        public string SenderModule { get; set; } = default!;

        public int SerializedMessageId { get; set; }

        public TenantDescriptor? Tenant { get; set; }
    }
}
