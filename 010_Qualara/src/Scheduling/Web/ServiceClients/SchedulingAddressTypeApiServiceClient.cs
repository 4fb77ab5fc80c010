/*
 * Calls the scheduling module's address-type operations over HTTP: a lookup by system name and a
 * list query keyed by integer. Each operation has an async form that hands back the sender's task
 * and a blocking form that wraps the same call in a try/catch. Both forms pass the request to the
 * injected IHttpSender with the same three route strings and name the expected response type as
 * the generic argument. Only the blocking forms log failures. The async forms leave any fault in
 * the returned task for the caller to observe.
 */
using System;
using System.Net.Http;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using System.Threading.Tasks;
using Qualara.Core.Contract.WebClient;
using Qualara.Core.Contract.Api.Addresses;

namespace Qualara.Scheduling.Web.ServiceClients;

    internal class SchedulingAddressTypeApiServiceClient : WebClient<ISchedulingAddressTypeApiServiceAsyncClient>, ISchedulingAddressTypeApiServiceAsyncClient, ISchedulingAddressTypeApiServiceClient
{
    public SchedulingAddressTypeApiServiceClient(WebClientConfiguration config, ILog<SchedulingAddressTypeApiServiceClient> log, IHttpSender httpSender)
     : base(config, log, httpSender)
    {
    }
    /// <summary>
    /// Overrides the base class's Service member by returning this same instance, so code that goes
    /// through Service reaches the methods below.
    /// </summary>
    public override ISchedulingAddressTypeApiServiceAsyncClient Service => this;
    public Task<Response<GetResult<AddressType>>> GetSchedulingAddressTypeBySystemNameAsync(GetSchedulingAddressTypeBySystemNameRequest request)
    {
        Task<Response<GetResult<AddressType>>> task = _httpSender.PostAsync<Response<GetResult<AddressType>>>(request, "scheduling", "schedulingAddressType", "getSchedulingAddressTypeBySystemName");
        task.ConfigureAwait(continueOnCapturedContext: false);
        return task;
    }
    public Response<GetResult<AddressType>> GetSchedulingAddressTypeBySystemName(GetSchedulingAddressTypeBySystemNameRequest request)
    {
        try
        {
            return _httpSender.Post<Response<GetResult<AddressType>>>(request, "scheduling", "schedulingAddressType", "getSchedulingAddressTypeBySystemName");
        }
        catch(Exception ex)
        {
            // Logs the full exception text, stack trace included, as a warning and then rethrows
            // with throw; so the caller gets the original exception and stack.
            _log.Warn(ex.ToString());
            throw;
        }
    }
    public Task<ResponseList<KeyedResult<int, AddressType>>> GetSchedulingAddressTypesAsync(GetSchedulingAddressTypesRequest request)
    {
        Task<ResponseList<KeyedResult<int, AddressType>>> task = _httpSender.PostAsync<ResponseList<KeyedResult<int, AddressType>>>(request, "scheduling", "schedulingAddressType", "getSchedulingAddressTypes");
        task.ConfigureAwait(continueOnCapturedContext: false);
        return task;
    }
    public ResponseList<KeyedResult<int, AddressType>> GetSchedulingAddressTypes(GetSchedulingAddressTypesRequest request)
    {
        try
        {
            return _httpSender.Post<ResponseList<KeyedResult<int, AddressType>>>(request, "scheduling", "schedulingAddressType", "getSchedulingAddressTypes");
        }
        catch(Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }
}
