/*
 * Message announcing that the sale of a product instance was cancelled. Beside the instance, it
 * carries the tenant, the sender module and a serialized message id, along with the creation time
 * required by IMessage and the event type required by IPolymorphicModel.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.System.Tenant;
using Qualara.Core.Contract.Api.Messaging;
using System;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class ProductInstanceSaleCancelledMessage : IMessage, IPolymorphicModel
    {
        #region Instantiation

        #endregion

        #region IMessage

        /// <summary>
        /// CreatedAt fulfils IMessage and EventType fulfils IPolymorphicModel. The remaining
        /// members are the message's own data.
        /// </summary>
        public DateTimeOffset CreatedAt { get; set; }

        #endregion

        #region IPolymorphicModel

        public string EventType { get; set; }

        #endregion

        #region Public properties

        public ProductInstance ProductInstance { get; set; }

        public string SenderModule { get; set; }

        public int SerializedMessageId { get; set; }

        public TenantDescriptor Tenant { get; set; }

        #endregion
    }
}
