/*
 * Model update on a NotificationActionType that sets its DisplayName for one culture; both
 * CultureName and DisplayName are required.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class NotificationActionTypeDisplayNameModelUpdate : IModelUpdateContract<NotificationActionType>
    {
        public required string CultureName { get; set; }
        public required string DisplayName { get; set; }
    }
}
