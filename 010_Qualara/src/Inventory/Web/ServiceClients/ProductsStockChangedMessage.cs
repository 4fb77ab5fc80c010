/*
 * Message naming the products whose stock changed, as a read-only list of ids that has no
 * initializer and so stays null until set, plus the IMessage envelope.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Messaging;
using Qualara.Core.Contract.Api.System.Tenant;

namespace Qualara.Inventory.Web.ServiceClients;

public class ProductsStockChangedMessage : IMessage
{
    public DateTimeOffset CreatedAt { get; set; }

    public string EventType { get; set; }

    public IReadOnlyList<int> ProductIds { get; set; }

    public string SenderModule { get; set; }

    public int SerializedMessageId { get; set; }

    public TenantDescriptor Tenant { get; set; }
}
