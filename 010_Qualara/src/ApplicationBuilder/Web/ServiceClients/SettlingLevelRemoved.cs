/*
 * Message for a removed setting level; besides the envelope of creation time, event type, sender
 * module, serialized message id and tenant, it carries the removed SettingLevel, whose parent
 * chain is reachable through Parent.
 */
using Qualara.Core.Contract.Api.Messaging;
using Qualara.Core.Contract.Api.System.Tenant;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

///<summary>
/// Is sent when a settings level has been removed.
///</summary>
public class SettlingLevelRemoved
    : IMessage
{
    public DateTimeOffset CreatedAt
    {
        get;
        set;
    }
    public string EventType
    {
        get;
        set;
    }
    public SettingLevel Level
    {
        get;
        set;
    }
    public string SenderModule
    {
        get;
        set;
    }
    public int SerializedMessageId
    {
        get;
        set;
    }
    public TenantDescriptor Tenant
    {
        get;
        set;
    }
}
