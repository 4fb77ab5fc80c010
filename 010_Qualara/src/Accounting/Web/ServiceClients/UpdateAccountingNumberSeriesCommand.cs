/*
 * Command updating one number series by EntityId via model updates, answered with an
 * AccountingNumberSeriesResult; the constructor starts ModelUpdates as an empty list.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Batching;

namespace Qualara.Accounting.Web.ServiceClients;

public class UpdateAccountingNumberSeriesCommand : ICommandWithResult<AccountingNumberSeriesResult>
{
	public required int EntityId { get; set; }

	public List<IModelUpdateContract<AccountingNumberSeries>> ModelUpdates { get; set; }

  public UpdateAccountingNumberSeriesCommand() {
    ModelUpdates = new List<IModelUpdateContract<AccountingNumberSeries>>();
  }
}
