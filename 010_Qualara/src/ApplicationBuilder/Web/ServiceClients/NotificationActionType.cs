/*
 * Notification action type keyed by Id and SystemName. DisplayName is read from the resource that
 * the inherited GetLocalizedOrDefault returns, and it is null when that call returns null.
 */
using Qualara.Core.Contract.Api.Localization;
using System.Diagnostics;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    [DebuggerDisplay("NotificationActionType Id={Id} SystemName={SystemName}")]
    public class NotificationActionType : LocalizableBase<NotificationActionTypeResource>
    {
        public string QualaraDefaultAppName { get; set; }
        public string QualaraRoute { get; set; }
        public string DisplayName => GetLocalizedOrDefault()?.DisplayName;
        public int Id { get; set; }
        public string SystemName { get; set; }
        public bool TypeDefinesActionUrl { get; set; }
    }
}
