using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients;


/// <summary>
/// Command to delete an existing financial period.
/// </summary>
public class DeleteFinancialPeriodCommand: ICommandWithResult<DeleteFinancialPeriodResult>
{
    /// <summary>
    /// Id of the financial period to delete; the result reports any usages that block deletion.
    /// </summary>
    public required int FinancialPeriodId { get; set; }
}
