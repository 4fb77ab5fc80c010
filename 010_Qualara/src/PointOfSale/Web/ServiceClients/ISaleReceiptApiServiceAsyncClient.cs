/*
 * Awaitable form of the receipt generation client, inheriting its blocking counterpart so
 * implementers supply both. Each member takes its own request type and wraps the matching
 * synchronous Response in a Task.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using System.Threading.Tasks;

namespace Qualara.PointOfSale.Web.ServiceClients;

public interface ISaleReceiptApiServiceAsyncClient : ISaleReceiptApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<GetGeneratedDemoReceiptResult>> GetGeneratedDemoReceiptAsync(GetGeneratedDemoReceiptRequest request);

    [MustUseReturnValue]
    Task<Response<GetGeneratedReceiptResult>> GetGeneratedOutgoingExpenseReceiptAsync(GetGeneratedOutgoingExpenseReceiptRequest request);

    [MustUseReturnValue]
    Task<Response<GetGeneratedReceiptResult>> GetGeneratedSaleCompositionSheetAsync(GetGeneratedSaleCompositionSheetRequest request);

    [MustUseReturnValue]
    Task<Response<GetGeneratedReceiptResult>> GetGeneratedSaleLendOutSheetAsync(GetGeneratedSaleLendOutSheetRequest request);

    /// <summary>
    /// Only the sale receipt and the demo receipt have their own result types. The composition,
    /// lend-out, reservation and outgoing expense members all share GetGeneratedReceiptResult.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<GetGeneratedSaleReceiptResult>> GetGeneratedSaleReceiptAsync(GetGeneratedSaleReceiptRequest request);

    [MustUseReturnValue]
    Task<Response<GetGeneratedReceiptResult>> GetGeneratedSaleReservationSheetAsync(GetGeneratedSaleReservationSheetRequest request);
}
