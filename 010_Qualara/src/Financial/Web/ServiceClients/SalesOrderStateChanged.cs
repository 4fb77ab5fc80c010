/*
 * Message raised when a sales order's state changes. It carries the order id, the states before
 * and after, the tenant, the sender module and the creation time; both states are nullable.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Messaging;
using Qualara.Core.Contract.Api.System.Tenant;

namespace Qualara.Financial.Web.ServiceClients
{
    public class SalesOrderStateChanged : IMessage, IPolymorphicModel
    {
        public DateTimeOffset CreatedAt { get; set; }

        public SalesOrderState? CurrentState { get; set; }

        public string? EventType { get; set; }

        public int SalesOrderId { get; set; }

        public string? SenderModule { get; set; }

        public int SerializedMessageId { get; set; }

        public SalesOrderState? StateBefore { get; set; }

        public TenantDescriptor? Tenant { get; set; }
    }
}
