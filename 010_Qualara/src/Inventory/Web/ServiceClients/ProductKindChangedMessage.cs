/*
 * Message announcing that a product's kind changed. It carries the product id and its current
 * kind, together with the tenant, sender module, serialized message id, creation time and event
 * type.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.System.Tenant;
using Qualara.Core.Contract.Api.Messaging;
using System;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class ProductKindChangedMessage : IMessage, IPolymorphicModel
    {
        #region Public properties

        public ProductKind ActualKind { get; set; }

        public DateTimeOffset CreatedAt { get; set; }

        public string EventType { get; set; }

        public int ProductId { get; set; }

        public string SenderModule { get; set; }

        public int SerializedMessageId { get; set; }

        public TenantDescriptor Tenant { get; set; }

        #endregion
    }
}
