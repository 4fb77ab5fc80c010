/*
 * Command updating one financial period by EntityId, answered with UpdateFinancialPeriodResult.
 * Besides the model updates list, which the constructor starts empty, StartDate, EndDate and
 * SplitKind are sent as separate Optional members.
 */
using System;
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients;

public class UpdateFinancialPeriodCommand : ICommandWithResult<UpdateFinancialPeriodResult>
{
  public Optional<DateTimeOffset> EndDate { get; set;  }
  public required int EntityId { get; set; }

  public List<IModelUpdateContract<FinancialPeriod>> ModelUpdates { get; set; }

  public Optional<FinancialPeriodSplitKind> SplitKind { get; set; }

  public Optional<DateTimeOffset> StartDate { get; set; }

  public UpdateFinancialPeriodCommand() {
    ModelUpdates = new List<IModelUpdateContract<FinancialPeriod>>();
  }
}
