/*
 * Declares one support operation, re-enqueueing missed Billwerk synchronizations, both
 * synchronously and as an async twin in a derived interface that returns the same Response in a
 * Task.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Payments.Web.ServiceClients;

public interface IBillwerkSupportApiServiceClient
{
    [MustUseReturnValue]
    Response<Unit> ReenqueueBillwerkMissedSynchronizations(ReenqueueBillwerkMissedSynchronizationsCommand command);
}

public interface IBillwerkSupportApiServiceAsyncClient : IBillwerkSupportApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<Unit>> ReenqueueBillwerkMissedSynchronizationsAsync(ReenqueueBillwerkMissedSynchronizationsCommand command);
}
