/*
 * Declares Billwerk customer operations as a synchronous interface plus an async interface
 * deriving from it, so async implementers must provide both forms. Each async method mirrors a
 * synchronous one with the same argument and a Task-wrapped Response. Customers can be created,
 * fetched by identifier, read page by page from Billwerk, and updated.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Payments.Web.ServiceClients;

public interface IBillwerkCustomerApiServiceClient
{
    [MustUseReturnValue]
    Response<CreateResult> CreateBillwerkCustomer(CreateBillwerkCustomerCommand command);

    [MustUseReturnValue]
    Response<GetResult<BillwerkCustomer>> GetBillwerkCustomerByIdentifier(GetBillwerkCustomerByIdentifierRequest request);

    /// <summary>
    /// Unlike GetBillwerkCustomerByIdentifier, which wraps a GetResult, this returns a dedicated
    /// page result type.
    /// </summary>
    [MustUseReturnValue]
    Response<GetBillwerkCustomersFromBillwerkPageResult> GetBillwerkCustomersFromBillwerkPage(GetBillwerkCustomersFromBillwerkPageRequest request);

    [MustUseReturnValue]
    Response<Unit> UpdateBillwerkCustomer(UpdateBillwerkCustomerCommand command);
}

public interface IBillwerkCustomerApiServiceAsyncClient : IBillwerkCustomerApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<CreateResult>> CreateBillwerkCustomerAsync(CreateBillwerkCustomerCommand command);

    [MustUseReturnValue]
    Task<Response<GetResult<BillwerkCustomer>>> GetBillwerkCustomerByIdentifierAsync(GetBillwerkCustomerByIdentifierRequest request);

    [MustUseReturnValue]
    Task<Response<GetBillwerkCustomersFromBillwerkPageResult>> GetBillwerkCustomersFromBillwerkPageAsync(GetBillwerkCustomersFromBillwerkPageRequest request);

    [MustUseReturnValue]
    Task<Response<Unit>> UpdateBillwerkCustomerAsync(UpdateBillwerkCustomerCommand command);
}
