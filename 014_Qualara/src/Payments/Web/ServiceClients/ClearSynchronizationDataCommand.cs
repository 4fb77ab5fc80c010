using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Payments.Web.ServiceClients;

/// <summary>
/// Clear the persisted data of invoices, plans, and subscriptions that were previously synchronized with Billwerk
/// </summary>
/// <remarks>
/// Handled in <see cref="ClearSynchronizationDataCommandHandler"/>
/// </remarks>
public class ClearSynchronizationDataCommand : ICommand
{
}
