/*
 * Message announcing a changed setting value; it carries a message envelope (creation time, event
 * type, sender module, serialized message id, tenant) and identifies the setting by LevelId,
 * category system name and setting system name, the same three values SetSettingValueCommand uses.
 */
using Qualara.Core.Contract.Api.Messaging;
using Qualara.Core.Contract.Api.System.Tenant;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

///<summary>
/// Message for when a setting value has changed.
///</summary>
public class SettingValueChanged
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
    public LevelId LevelId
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
    public string SettingCategorySystemName
    {
        get;
        set;
    }
    public string SettingSystemName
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
