/*
 * Command setting one budget amount keyed by account number, period part id and organizational
 * unit instead of an entity id; all four are required.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients;

public class UpdateFinancialAccountBudgetEntryCommand : ICommandWithResult<Unit>
{
  public required decimal Amount { get; set; }
  public required int FinancialAccountNumber { get; set; }
  public required int FinancialPeriodPartId { get; set; }
  public required int OrganizationalUnitId { get; set; }
}
