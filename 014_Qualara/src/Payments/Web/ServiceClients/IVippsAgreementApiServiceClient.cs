/*
 * Covers agreements (create, get one, list all, get a page, update, delete) and registers a
 * webhook. The base interface holds the blocking forms, and the derived interface repeats each as
 * a Task-returning method with the same argument and Response type.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using System.Threading.Tasks;

namespace Qualara.Payments.Web.ServiceClients;

/// <summary>
/// The operations of VippsAgreementApiServiceClient (route "vippsAgreement"), which implements this contract.
/// </summary>
public interface IVippsAgreementApiServiceClient
{
    [MustUseReturnValue]
    Response<CreateResult> CreateVippsAgreement(CreateVippsAgreementCommand command);

    /// <summary>
    /// The outcome comes as a DeleteResultCode rather than Unit.
    /// </summary>
    [MustUseReturnValue]
    Response<DeleteResultCode> DeleteVippsAgreement(DeleteVippsAgreementCommand command);

    /// <summary>
    /// One agreement comes wrapped in a GetResult.
    /// </summary>
    [MustUseReturnValue]
    Response<GetResult<VippsAgreement>> GetVippsAgreement(GetVippsAgreementRequest request);

    /// <summary>
    /// Returns one page in a VippsAgreementPagedResult, while GetVippsAgreements returns a whole
    /// GetListResult.
    /// </summary>
    [MustUseReturnValue]
    Response<VippsAgreementPagedResult> GetVippsAgreementPage(GetVippsAgreementPageRequest request);

    [MustUseReturnValue]
    Response<GetListResult<VippsAgreement>> GetVippsAgreements(GetVippsAgreementsRequest request);

    /// <summary>
    /// Takes a command and returns only a Response around Unit.
    /// </summary>
    [MustUseReturnValue]
    Response<Unit> RegisterVippsAgreementWebhook(RegisterVippsAgreementWebhookCommand command);

    /// <summary>
    /// Like the webhook registration, this yields only a Response around Unit.
    /// </summary>
    [MustUseReturnValue]
    Response<Unit> UpdateVippsAgreement(UpdateVippsAgreementCommand command);
}

/// <summary>
/// Inheriting the blocking interface makes an implementer supply fourteen methods.
/// </summary>
public interface IVippsAgreementApiServiceAsyncClient : IVippsAgreementApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<CreateResult>> CreateVippsAgreementAsync(CreateVippsAgreementCommand command);

    [MustUseReturnValue]
    Task<Response<DeleteResultCode>> DeleteVippsAgreementAsync(DeleteVippsAgreementCommand command);

    [MustUseReturnValue]
    Task<Response<GetResult<VippsAgreement>>> GetVippsAgreementAsync(GetVippsAgreementRequest request);

    [MustUseReturnValue]
    Task<Response<VippsAgreementPagedResult>> GetVippsAgreementPageAsync(GetVippsAgreementPageRequest request);

    [MustUseReturnValue]
    Task<Response<GetListResult<VippsAgreement>>> GetVippsAgreementsAsync(GetVippsAgreementsRequest request);

    [MustUseReturnValue]
    Task<Response<Unit>> RegisterVippsAgreementWebhookAsync(RegisterVippsAgreementWebhookCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> UpdateVippsAgreementAsync(UpdateVippsAgreementCommand command);
}
