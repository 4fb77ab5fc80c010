/*
 * Marks notification actions completed for the listed entity references under one notification
 * type system name; both members are required.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public class MarkNotificationActionCompletedByEntityChangeCommand : ICommand
    {
        public required List<NotificationEntityReference> EntityReferences { get; set; }
        public required string NotificationTypeSystemName { get; set; }
    }
}
