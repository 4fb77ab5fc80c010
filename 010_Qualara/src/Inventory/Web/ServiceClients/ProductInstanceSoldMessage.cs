/*
 * Message announcing that a product instance was sold. It carries the instance, an organizational
 * unit id, the tenant, the sender module and a serialized message id, along with the creation time
 * for IMessage and the event type for IPolymorphicModel.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Messaging;
using Qualara.Core.Contract.Api.System.Tenant;
using System;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class ProductInstanceSoldMessage : IMessage, IPolymorphicModel
    {
        #region Instantiation

        #endregion

        #region IMessage

        public DateTimeOffset CreatedAt { get; set; }

        #endregion

        #region IPolymorphicModel

        public string EventType { get; set; }

        #endregion

        #region Public properties

        /// <summary>
        /// OuId is the member this message has beyond the sale-cancelled message's set of fields.
        /// </summary>
        public int OuId { get; set; }

        public ProductInstance ProductInstance { get; set; }

        public string SenderModule { get; set; }

        public int SerializedMessageId { get; set; }

        public TenantDescriptor Tenant { get; set; }

        #endregion
    }
}
