/*
 * Updates one sales order quote by id. Its result holds the duplicate check result and a result
 * code.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class UpdateSalesOrderQuoteCommand
    : ICommandWithResult<UpdateSalesOrderQuoteResult>,
      ICommand,
      IRequest,
      IPolymorphicModel,
      IReturnResultContract<UpdateSalesOrderQuoteResult>
{
    public required int EntityId { get; set; }
    public List<IModelUpdateContract<SalesOrderQuote>> ModelUpdates { get; set; } = new();
}

public class UpdateSalesOrderQuoteResult
{
    /// <summary>
    /// This result carries no allocation failures.
    /// </summary>
    public CheckFinancialEntityDuplicatesResult CheckDuplicatesResult { get; set; }
    public UpdateSalesOrderQuoteResultCode Code { get; set; }
}
