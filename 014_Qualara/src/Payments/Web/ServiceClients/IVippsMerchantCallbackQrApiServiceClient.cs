/*
 * Declares the client contracts for Vipps merchant callback QR records: create one directly or by
 * converting a MobilePay beacon, read one by id or by global id, list them, delete one, request a
 * check-in, and sync. Every operation hands back its outcome inside a Response, so callers read
 * success or failure from the returned value. The async interface inherits the sync one, so an
 * implementation offers each operation in both forms.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using System.Threading.Tasks;

namespace Qualara.Payments.Web.ServiceClients;

/// <summary>
/// The operations of VippsMerchantCallbackQrApiServiceClient (route "vippsMerchantCallbackQr"), which implements this contract.
/// </summary>
public interface IVippsMerchantCallbackQrApiServiceClient
{
    /// <summary>
    /// Returns a CreateResult, the same result shape as a direct create.
    /// </summary>
    [MustUseReturnValue]
    Response<CreateResult> ConvertMobilePayBeaconToVippsMerchantCallbackQr(ConvertMobilePayBeaconToVippsMerchantCallbackQrCommand command);

    [MustUseReturnValue]
    Response<CreateResult> CreateVippsMerchantCallbackQr(CreateVippsMerchantCallbackQrCommand command);

    /// <summary>
    /// Returns Unit, so unlike the sales unit and Worldline deletes, no result code such as
    /// EntityInUse comes back in the value.
    /// </summary>
    [MustUseReturnValue]
    Response<Unit> DeleteVippsMerchantCallbackQr(DeleteVippsMerchantCallbackQrCommand command);

    [MustUseReturnValue]
    Response<GetResult<VippsMerchantCallbackQr>> GetVippsMerchantCallbackQr(GetVippsMerchantCallbackQrRequest request);

    /// <summary>
    /// Same result type as GetVippsMerchantCallbackQr; only the key used for the lookup differs.
    /// </summary>
    [MustUseReturnValue]
    Response<GetResult<VippsMerchantCallbackQr>> GetVippsMerchantCallbackQrByGlobalId(GetVippsMerchantCallbackQrByGlobalIdRequest request);

    [MustUseReturnValue]
    Response<GetListResult<VippsMerchantCallbackQr>> GetVippsMerchantCallbackQrs(GetVippsMerchantCallbackQrsRequest request);

    [MustUseReturnValue]
    Response<Unit> RequestMerchantCallbackQrCheckin(RequestMerchantCallbackQrCheckinCommand command);

    /// <summary>
    /// No data comes back, so the Response alone reports the outcome.
    /// </summary>
    [MustUseReturnValue]
    Response<Unit> SyncVippsMerchantCallbackQrs(SyncVippsMerchantCallbackQrsCommand command);
}

/// <summary>
/// Extends the sync contract, so a holder of this interface can call either form of each operation.
/// </summary>
public interface IVippsMerchantCallbackQrApiServiceAsyncClient : IVippsMerchantCallbackQrApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<CreateResult>> ConvertMobilePayBeaconToVippsMerchantCallbackQrAsync(ConvertMobilePayBeaconToVippsMerchantCallbackQrCommand command);

    [MustUseReturnValue]
    Task<Response<CreateResult>> CreateVippsMerchantCallbackQrAsync(CreateVippsMerchantCallbackQrCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> DeleteVippsMerchantCallbackQrAsync(DeleteVippsMerchantCallbackQrCommand command);

    [MustUseReturnValue]
    Task<Response<GetResult<VippsMerchantCallbackQr>>> GetVippsMerchantCallbackQrAsync(GetVippsMerchantCallbackQrRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<VippsMerchantCallbackQr>>> GetVippsMerchantCallbackQrByGlobalIdAsync(GetVippsMerchantCallbackQrByGlobalIdRequest request);

    [MustUseReturnValue]
    Task<Response<GetListResult<VippsMerchantCallbackQr>>> GetVippsMerchantCallbackQrsAsync(GetVippsMerchantCallbackQrsRequest request);

    [MustUseReturnValue]
    Task<Response<Unit>> RequestMerchantCallbackQrCheckinAsync(RequestMerchantCallbackQrCheckinCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> SyncVippsMerchantCallbackQrsAsync(SyncVippsMerchantCallbackQrsCommand command);
}
