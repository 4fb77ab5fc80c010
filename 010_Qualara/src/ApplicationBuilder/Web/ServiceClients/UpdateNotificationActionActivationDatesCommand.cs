/*
 * No-result command carrying a required list of activation date updates for notification actions.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

public class UpdateNotificationActionActivationDatesCommand : ICommand
  {
    public required List<NotificationActionActivationDateUpdate> ActivationDateUpdates { set; get; }
  }
