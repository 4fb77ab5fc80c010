/*
 * Message announcing a deleted variant, carrying the product and variant ids plus the IMessage
 * envelope of creation time, event type, sender module, serialized id and tenant.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Messaging;
using Qualara.Core.Contract.Api.System.Tenant;

namespace Qualara.Inventory.Web.ServiceClients;

public class ProductVariantDeletedMessage : IMessage
{
    public DateTimeOffset CreatedAt { get; set; }

    public string EventType { get; set; }

    public int ProductId { get; set; }

    public string SenderModule { get; set; }

    public int SerializedMessageId { get; set; }

    public TenantDescriptor Tenant { get; set; }

    public int VariantId { get; set; }
}
