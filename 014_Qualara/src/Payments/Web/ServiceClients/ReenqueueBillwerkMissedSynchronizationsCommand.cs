/*
 * Command with no parameters that asks for missed Billwerk synchronizations to be enqueued again.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Payments.Web.ServiceClients;

public class ReenqueueBillwerkMissedSynchronizationsCommand : ICommand;
