/*
 * Declares the Task-returning outgoing expense client, extending the blocking interface so an
 * implementation supplies both forms of each call. It covers paging, lookup by several ids,
 * creation and receipt printing, each with the same argument type as its blocking twin.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients;

public interface IOutgoingExpenseApiServiceAsyncClient : IOutgoingExpenseApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<OutgoingExpensePageResult>> GetOutgoingExpensePageAsync(GetOutgoingExpensePageRequest request);

    /// <summary>
    /// Results arrive as a list of KeyedResult entries keyed by int, each pairing a key with an
    /// OutgoingExpense.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<IList<KeyedResult<int, OutgoingExpense>>>> GetOutgoingExpensesByIdsAsync(
        GetOutgoingExpensesByIdsRequest request);

    [MustUseReturnValue]
    Task<Response<CreateResult>> CreateOutgoingExpenseAsync(CreateOutgoingExpenseCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> PrintOutgoingExpenseReceiptAsync(PrintOutgoingExpenseReceiptCommand command);
}
