/*
 * Declares only blocking operations, with no Task-returning interface. They cover companies
 * (create, list, get, update, delete), each company's webhooks (add, list, remove) and its
 * terminals.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Qualara.Payments.Web.ServiceClients;

/// <summary>
/// The operations of FlatpayCompanyApiServiceClient (route "flatpayCompany"), which implements this contract.
/// </summary>
public interface IFlatpayCompanyApiServiceClient
{
    /// <summary>
    /// Its counterpart is RemoveFlatpayCompanyWebhook; both return only a Response around Unit.
    /// </summary>
    [MustUseReturnValue]
    Response<Unit> AddFlatpayCompanyWebhook(AddFlatpayCompanyWebhookCommand command);

    [MustUseReturnValue]
    Response<CreateResult> CreateFlatpayCompany(CreateFlatpayCompanyCommand command);

    /// <summary>
    /// Delete reports a DeleteResultCode rather than Unit, so the caller can tell the delete
    /// outcomes apart.
    /// </summary>
    [MustUseReturnValue]
    Response<DeleteResultCode> DeleteFlatpayCompany(DeleteFlatpayCompanyCommand command);

    /// <summary>
    /// Returns many companies in a GetListResult, while GetFlatpayCompany returns one in a
    /// GetResult.
    /// </summary>
    [MustUseReturnValue]
    Response<GetListResult<FlatpayCompany>> GetFlatpayCompanies(GetFlatpayCompaniesRequest request);

    [MustUseReturnValue]
    Response<GetResult<FlatpayCompany>> GetFlatpayCompany(GetFlatpayCompanyRequest request);

    [MustUseReturnValue]
    Response<GetFlatpayCompanyWebhooksResult> GetFlatpayCompanyWebhooks(GetFlatpayCompanyWebhooksRequest request);

    /// <summary>
    /// Terminals come back as a plain IReadOnlyList rather than a GetListResult.
    /// </summary>
    [MustUseReturnValue]
    Response<IReadOnlyList<FlatpayTerminal>> GetFlatpayTerminals(GetFlatpayTerminalsRequest request);

    [MustUseReturnValue]
    Response<Unit> RemoveFlatpayCompanyWebhook(RemoveFlatpayCompanyWebhookCommand command);

    [MustUseReturnValue]
    Response<Unit> UpdateFlatpayCompany(UpdateFlatpayCompanyCommand command);
}
