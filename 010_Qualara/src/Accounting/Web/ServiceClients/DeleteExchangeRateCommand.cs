using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients;

/// <summary>
/// Command to delete an existing exchange rate.
/// </summary>
public class DeleteExchangeRateCommand : ICommandWithResult<Unit>
{
    /// <summary>
    /// The ID of the exchange rate to delete.
    /// </summary>
    public required int EntityId { get; set; }
}
