/*
 * Declares sync and async client contracts for MobilePay POS records. The operations are creating,
 * synchronizing, deleting, fetching a record directly or by POS id, checking that a merchant POS
 * id is unique, and paging. The async interface inherits the sync one and declares the same seven
 * operations, so an implementation supplies fourteen members. Every result comes wrapped in
 * Response<T>.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients;

public interface IMobilePayPosApiServiceClient
{
    [MustUseReturnValue]
    Response<CreateResult> CreateMobilePayPos(CreateMobilePayPosCommand command);
    [MustUseReturnValue]
    Response<Unit> SynchronizeMobilePayPos(SynchronizeMobilePayPosCommand command);
    [MustUseReturnValue]
    Response<DeleteResultCode> DeleteMobilePayPos(DeleteMobilePayPosCommand command);
    /// <summary>
    /// GetMobilePayPos and GetMobilePayPosByPosId return the same GetResult&lt;MobilePayPos&gt;
    /// shape and differ only in the request object they take.
    /// </summary>
    [MustUseReturnValue]
    Response<GetResult<MobilePayPos>> GetMobilePayPos(GetMobilePayPosRequest request);
    [MustUseReturnValue]
    Response<GetResult<MobilePayPos>> GetMobilePayPosByPosId(GetMobilePayPosByPosIdRequest request);
    /// <summary>
    /// The answer to the uniqueness check is the bool payload of the Response.
    /// </summary>
    [MustUseReturnValue]
    Response<bool> IsMobilePayPosMerchantPosIdUnique(IsMobilePayPosMerchantPosIdUniqueRequest request);
    [MustUseReturnValue]
    Response<MobilePayPosPageResult> GetMobilePayPosPage(GetMobilePayPosPageRequest request);
}

public interface IMobilePayPosApiServiceAsyncClient : IMobilePayPosApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<CreateResult>> CreateMobilePayPosAsync(CreateMobilePayPosCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> SynchronizeMobilePayPosAsync(SynchronizeMobilePayPosCommand command);

    [MustUseReturnValue]
    Task<Response<DeleteResultCode>> DeleteMobilePayPosAsync(DeleteMobilePayPosCommand command);

    [MustUseReturnValue]
    Task<Response<GetResult<MobilePayPos>>> GetMobilePayPosAsync(GetMobilePayPosRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<MobilePayPos>>> GetMobilePayPosByPosIdAsync(GetMobilePayPosByPosIdRequest request);

    [MustUseReturnValue]
    Task<Response<bool>> IsMobilePayPosMerchantPosIdUniqueAsync(IsMobilePayPosMerchantPosIdUniqueRequest request);

    [MustUseReturnValue]
    Task<Response<MobilePayPosPageResult>> GetMobilePayPosPageAsync(GetMobilePayPosPageRequest request);
}
