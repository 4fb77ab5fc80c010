/*
 * Command updating one financial account by EntityId via model updates, answered with
 * UpdateAccountResult, plus an Optional AccountKindToAdjustIfNeeded; the constructor starts
 * ModelUpdates empty.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients;

public class UpdateFinancialAccountCommand : ICommandWithResult<UpdateAccountResult>
{
  public Optional<AccountKind> AccountKindToAdjustIfNeeded { get; set; }

  public required int EntityId { get; set; }

  public List<IModelUpdateContract<FinancialAccount>> ModelUpdates { get; set; }

  public UpdateFinancialAccountCommand() {
    ModelUpdates = new List<IModelUpdateContract<FinancialAccount>>();
  }
}
