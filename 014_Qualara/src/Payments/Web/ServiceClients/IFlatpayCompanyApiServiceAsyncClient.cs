/*
 * Declares the async Flatpay company operations, extending IFlatpayCompanyApiServiceClient so
 * implementers must supply its members as well. Each of the nine methods takes one command or
 * request and returns a Task of Response. Companies can be created, read singly or as a list,
 * updated and deleted; their webhooks can be added, listed and removed, and their terminals
 * listed.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Payments.Web.ServiceClients;

public interface IFlatpayCompanyApiServiceAsyncClient : IFlatpayCompanyApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<Unit>> AddFlatpayCompanyWebhookAsync(AddFlatpayCompanyWebhookCommand command);

    [MustUseReturnValue]
    Task<Response<CreateResult>> CreateFlatpayCompanyAsync(CreateFlatpayCompanyCommand command);

    /// <summary>
    /// Delete returns a DeleteResultCode instead of Unit, so the outcome comes as a code inside the
    /// Response.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<DeleteResultCode>> DeleteFlatpayCompanyAsync(DeleteFlatpayCompanyCommand command);

    [MustUseReturnValue]
    Task<Response<GetListResult<FlatpayCompany>>> GetFlatpayCompaniesAsync(GetFlatpayCompaniesRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<FlatpayCompany>>> GetFlatpayCompanyAsync(GetFlatpayCompanyRequest request);

    [MustUseReturnValue]
    Task<Response<GetFlatpayCompanyWebhooksResult>> GetFlatpayCompanyWebhooksAsync(GetFlatpayCompanyWebhooksRequest request);

    [MustUseReturnValue]
    Task<Response<IReadOnlyList<FlatpayTerminal>>> GetFlatpayTerminalsAsync(GetFlatpayTerminalsRequest request);

    [MustUseReturnValue]
    Task<Response<Unit>> RemoveFlatpayCompanyWebhookAsync(RemoveFlatpayCompanyWebhookCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> UpdateFlatpayCompanyAsync(UpdateFlatpayCompanyCommand command);
}
