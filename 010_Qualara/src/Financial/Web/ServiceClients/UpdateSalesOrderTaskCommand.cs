using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Changes one task on a sales order. It needs both the sales order id and the task id. Each
/// editable field is wrapped in Optional, and the result is Unit.
/// </summary>
public class UpdateSalesOrderTaskCommand
    : ICommandWithResult<Unit>,
      ICommand,
      IRequest,
      IPolymorphicModel,
      IReturnResultContract<Unit>
{
    /// <summary>
    /// The inner nullable type lets null be carried as a value inside the Optional. The same holds
    /// for the start and end dates.
    /// </summary>
    public Optional<int?> AssigneeUserId { get; set; }
    public Optional<DateTimeOffset?> EndDate { get; set; }
    public Optional<bool> IsFloating { get; set; }
    public required int SalesOrderId { get; set; }
    public Optional<DateTimeOffset?> StartDate { get; set; }
    public required int TaskId { get; set; }
    public Optional<int> TaskStateId { get; set; }
    public Optional<string> Title { get; set; }
}
