/*
 * Message sent after a setting level is created, carrying the full SettingLevel plus the message
 * envelope; it has exactly the same fields as SettlingLevelRemoved, so the two events differ by
 * type rather than by content.
 */
using Qualara.Core.Contract.Api.Messaging;
using Qualara.Core.Contract.Api.System.Tenant;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

///<summary>
/// Is sent when a new settings level had been created.
///</summary>
public class SettlingLevelCreated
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
