/*
 * Message listing updated variants as pairs of variant and product ids, with VariantInfos starting
 * empty, alongside the IMessage envelope fields.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Messaging;
using Qualara.Core.Contract.Api.System.Tenant;

namespace Qualara.Inventory.Web.ServiceClients;

public class ProductVariantsUpdatedMessage : IMessage
{
    public DateTimeOffset CreatedAt { get; set; }

    public string EventType { get; set; }

    public string SenderModule { get; set; }

    public int SerializedMessageId { get; set; }

    public TenantDescriptor Tenant { get; set; }

    public List<ProductVariantRecord> VariantInfos { get; set; } = [];
}
