using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients;

/// <summary>Triggers recomputation of actor booked-balance currency amounts for active actors.</summary>
public class RunUpdatingActorBookedBalanceCommand : ICommand
{
}
