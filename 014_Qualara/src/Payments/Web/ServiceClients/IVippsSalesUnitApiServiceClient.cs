/*
 * Declares the client contracts for Vipps sales units: create, read one, page through them, check
 * merchant serial number uniqueness, update and delete. Results arrive wrapped in a Response, and
 * the async interface inherits the sync one, so one implementation offers both forms.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using System.Threading.Tasks;

namespace Qualara.Payments.Web.ServiceClients;

/// <summary>
/// The operations of VippsSalesUnitApiServiceClient (route "vippsSalesUnit"), which implements this contract.
/// </summary>
public interface IVippsSalesUnitApiServiceClient
{
    [MustUseReturnValue]
    Response<CreateResult> CreateVippsSalesUnit(CreateVippsSalesUnitCommand command);

    /// <summary>
    /// DeleteResultCode separates Success, EntityNotExists and EntityInUse, so a caller can tell a
    /// missing unit from one still referenced.
    /// </summary>
    [MustUseReturnValue]
    Response<DeleteResultCode> DeleteVippsSalesUnit(DeleteVippsSalesUnitCommand command);

    [MustUseReturnValue]
    Response<GetResult<VippsSalesUnit>> GetVippsSalesUnit(GetVippsSalesUnitRequest request);

    /// <summary>
    /// Returns a page in its own result type rather than a GetListResult, unlike the list reads of
    /// the other clients.
    /// </summary>
    [MustUseReturnValue]
    Response<VippsSalesUnitPagedResult> GetVippsSalesUnitPage(GetVippsSalesUnitPageRequest request);

    /// <summary>
    /// The bool inside the Response is the answer to whether the merchant serial number is unique.
    /// </summary>
    [MustUseReturnValue]
    Response<bool> IsVippsSalesUnitMerchantSerialNumberUnique(IsVippsSalesUnitMerchantSerialNumberUniqueRequest request);

    [MustUseReturnValue]
    Response<Unit> UpdateVippsSalesUnit(UpdateVippsSalesUnitCommand command);
}

public interface IVippsSalesUnitApiServiceAsyncClient : IVippsSalesUnitApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<CreateResult>> CreateVippsSalesUnitAsync(CreateVippsSalesUnitCommand command);

    [MustUseReturnValue]
    Task<Response<DeleteResultCode>> DeleteVippsSalesUnitAsync(DeleteVippsSalesUnitCommand command);

    [MustUseReturnValue]
    Task<Response<GetResult<VippsSalesUnit>>> GetVippsSalesUnitAsync(GetVippsSalesUnitRequest request);

    [MustUseReturnValue]
    Task<Response<VippsSalesUnitPagedResult>> GetVippsSalesUnitPageAsync(GetVippsSalesUnitPageRequest request);

    [MustUseReturnValue]
    Task<Response<bool>> IsVippsSalesUnitMerchantSerialNumberUniqueAsync(IsVippsSalesUnitMerchantSerialNumberUniqueRequest request);

    [MustUseReturnValue]
    Task<Response<Unit>> UpdateVippsSalesUnitAsync(UpdateVippsSalesUnitCommand command);
}
