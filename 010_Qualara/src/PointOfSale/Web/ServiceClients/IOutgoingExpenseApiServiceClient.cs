/*
 * Declares the blocking outgoing expense client: a paged query, a lookup by several ids, creation
 * returning a CreateResult, and a receipt print command whose Response carries only Unit.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients;

public interface IOutgoingExpenseApiServiceClient
{
    [MustUseReturnValue]
    Response<OutgoingExpensePageResult> GetOutgoingExpensePage(GetOutgoingExpensePageRequest request);

    [MustUseReturnValue]
    Response<IList<KeyedResult<int, OutgoingExpense>>> GetOutgoingExpensesByIds(GetOutgoingExpensesByIdsRequest request);

    /// <summary>
    /// The async interface repeats these four calls with Async names and Task results.
    /// </summary>
    [MustUseReturnValue]
    Response<CreateResult> CreateOutgoingExpense(CreateOutgoingExpenseCommand command);

    [MustUseReturnValue]
    Response<Unit> PrintOutgoingExpenseReceipt(PrintOutgoingExpenseReceiptCommand command);
}
