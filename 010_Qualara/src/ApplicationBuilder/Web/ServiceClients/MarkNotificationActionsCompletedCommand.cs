/*
 * Every member of this command is Optional: action ids, action type system names, organizational
 * unit ids, and a flag for notifications that are not active. None of them is required, so an
 * empty initializer compiles.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using System.Collections.Generic;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class MarkNotificationActionsCompletedCommand : ICommand
    {
        public Optional<bool> CompleteNotActiveNotifications { get; set; }
        public Optional<List<int>> NotificationActionIds { get; set; }
        public Optional<List<string>> NotificationActionTypeSystemNames { get; set; }
        public Optional<List<int>> OrganizationalUnitIds { get; set; }
    }
}
