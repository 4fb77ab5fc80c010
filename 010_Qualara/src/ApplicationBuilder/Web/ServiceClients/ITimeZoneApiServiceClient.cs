/*
 * Declares blocking and async client contracts for reading the server time zone and the list of
 * time zone infos, each returning a Response.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

using GetResult = Qualara.Core.Contract.Api.Response.Result.GetResult<Qualara.ApplicationBuilder.Web.ServiceClients.ServerTimeZoneModel>;



namespace Qualara.ApplicationBuilder.Web.ServiceClients;

public interface ITimeZoneApiServiceClient
{
    [MustUseReturnValue]
    Response<GetResult<ServerTimeZoneModel>> GetServerTimeZone(GetServerTimeZoneRequest request);

    [MustUseReturnValue]
    Response<IReadOnlyList<TimeZoneInfoModel>> GetTimeZoneInfos(GetTimeZoneInfosRequest request);
}

public interface ITimeZoneApiServiceAsyncClient : ITimeZoneApiServiceClient
{
    /// <summary>
    /// GetResult here is the file's alias for GetResult&lt;ServerTimeZoneModel&gt;, the same type
    /// the synchronous method returns.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<GetResult>> GetServerTimeZoneAsync(GetServerTimeZoneRequest request);

    [MustUseReturnValue]
    Task<Response<IReadOnlyList<TimeZoneInfoModel>>> GetTimeZoneInfosAsync(GetTimeZoneInfosRequest request);
}
