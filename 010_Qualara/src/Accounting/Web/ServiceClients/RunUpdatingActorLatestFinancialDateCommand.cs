using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients;

/// <summary>Triggers recomputation of actor latest financial dates for active actors.</summary>
public class RunUpdatingActorLatestFinancialDateCommand : ICommand
{
}
