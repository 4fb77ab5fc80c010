using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients;

/// <summary>
/// Command to delete an existing currency.
/// </summary>
public class DeleteCurrencyCommand : ICommandWithResult<DeleteResultCode>
{
    /// <summary>
    /// The ID of the currency to delete.
    /// </summary>
    public required int CurrencyId { get; set; }
}
