/*
 * Holds the DisplayName text of one resource; NotificationActionType.DisplayName reads it through
 * GetLocalizedOrDefault.
 */
using Qualara.Core.Contract.Api.Localization;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    [DebuggerDisplay("NotificationActionTypeResource Id={Id}")]
    public class NotificationActionTypeResource : ResourceBase<NotificationActionTypeResource>
    {
        public string DisplayName { get; set; }
    }
}
