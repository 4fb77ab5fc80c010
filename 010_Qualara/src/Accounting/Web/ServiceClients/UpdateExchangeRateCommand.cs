/*
 * Command updating one exchange rate by EntityId through model updates, answered with Unit;
 * ModelUpdates starts as an empty list.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients;

public class UpdateExchangeRateCommand : ICommandWithResult<Unit>
{
	public required int EntityId { get; set; }

	public List<IModelUpdateContract<ExchangeRate>> ModelUpdates { get; set; }

  public UpdateExchangeRateCommand() {
    ModelUpdates = new List<IModelUpdateContract<ExchangeRate>>();
  }
}
