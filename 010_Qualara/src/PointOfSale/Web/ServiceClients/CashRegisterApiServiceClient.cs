/*
 * Declares how the point-of-sale web layer calls the cash register API, through a synchronous
 * interface and an asynchronous one that inherits it. Because of that inheritance, any async
 * client also exposes every blocking call. Each operation takes one command or request object and
 * returns its outcome wrapped in Response<T>. Operations with no payload return Response<Unit>.
 * Every member is marked MustUseReturnValue, and the Response is the only way the result comes
 * back, so a discarded return loses it.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public interface ICashRegisterApiServiceClient
    {
        /// <summary>
        /// The int payload is the only value returned for a new register. The update,
        /// complete-operation and open-drawer calls below report nothing beyond their
        /// Response&lt;Unit&gt;.
        /// </summary>
        [MustUseReturnValue]
        Response<int> CreateCashRegister(CreateCashRegisterCommand command);

        [MustUseReturnValue]
        Response<Unit> UpdateCashRegister(UpdateCashRegisterCommand command);

        [MustUseReturnValue]
        Response<Unit> CompleteCashRegisterOperation(CompleteCashRegisterOperationCommand command);

        [MustUseReturnValue]
        Response<Unit> OpenCashDrawer(OpenCashDrawerCommand command);

        /// <summary>
        /// Unlike the other writes, deletion returns a DeleteCashRegisterResult payload rather than
        /// Unit, so the caller gets a typed deletion outcome.
        /// </summary>
        [MustUseReturnValue]
        Response<DeleteCashRegisterResult> DeleteCashRegister(DeleteCashRegisterCommand command);

        [MustUseReturnValue]
        Response<GetResult<CashRegister>> GetCashRegister(GetCashRegisterRequest request);

        [MustUseReturnValue]
        Response<bool> IsCashRegisterDisplayNameUnique(IsCashRegisterDisplayNameUniqueRequest request);

        [MustUseReturnValue]
        Response<CashRegisterLogEntryPageResult> GetCashRegisterLogEntriesPage(GetCashRegisterLogEntriesPageRequest request);

        /// <summary>
        /// Returns the registers of one organizational unit as a plain List, not the paged result
        /// type that GetCashRegisterPage returns.
        /// </summary>
        [MustUseReturnValue]
        Response<List<CashRegister>> GetCashRegistersByOrganizationalUnit(GetCashRegistersByOrganizationalUnitRequest request);

        [MustUseReturnValue]
        Response<CashRegisterPagedResult> GetCashRegisterPage(GetCashRegisterPageRequest request);
        
        /// <summary>
        /// Each KeyedResult pairs an int key with its CashRegister result, so several registers
        /// come back from one request.
        /// </summary>
        [MustUseReturnValue]
        Response<IList<KeyedResult<int, CashRegister>>> GetCashRegistersByIds(GetCashRegistersByIdsRequest request);
    }

    public interface ICashRegisterApiServiceAsyncClient : ICashRegisterApiServiceClient
    {
        [MustUseReturnValue]
        Task<Response<int>> CreateCashRegisterAsync(CreateCashRegisterCommand command);

        [MustUseReturnValue]
        Task<Response<Unit>> UpdateCashRegisterAsync(UpdateCashRegisterCommand command);

        [MustUseReturnValue]
        Task<Response<Unit>> CompleteCashRegisterOperationAsync(CompleteCashRegisterOperationCommand command);

        [MustUseReturnValue]
        Task<Response<Unit>> OpenCashDrawerAsync(OpenCashDrawerCommand command);

        [MustUseReturnValue]
        Task<Response<DeleteCashRegisterResult>> DeleteCashRegisterAsync(DeleteCashRegisterCommand command);

        [MustUseReturnValue]
        Task<Response<GetResult<CashRegister>>> GetCashRegisterAsync(GetCashRegisterRequest request);

        [MustUseReturnValue]
        Task<Response<bool>> IsCashRegisterDisplayNameUniqueAsync(IsCashRegisterDisplayNameUniqueRequest request);

        [MustUseReturnValue]
        Task<Response<CashRegisterLogEntryPageResult>> GetCashRegisterLogEntriesPageAsync(GetCashRegisterLogEntriesPageRequest request);

        [MustUseReturnValue]
        Task<Response<List<CashRegister>>> GetCashRegistersByOrganizationalUnitAsync(GetCashRegistersByOrganizationalUnitRequest request);

        [MustUseReturnValue]
        Task<Response<CashRegisterPagedResult>> GetCashRegisterPageAsync(GetCashRegisterPageRequest request);
        
        [MustUseReturnValue]
        Task<Response<IList<KeyedResult<int, CashRegister>>>> GetCashRegistersByIdsAsync(GetCashRegistersByIdsRequest request);
    }
}
