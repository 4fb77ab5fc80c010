/*
 * Awaitable counterparts of every call in the synchronous report client that this interface
 * extends, so an implementation supplies both. Each async member keeps its twin's argument type
 * and result type, only placed inside a Task. Results are therefore handled the same way whichever
 * form a caller uses.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Reports.Web.ServiceClients;

public interface IReportApiServiceAsyncClient : IReportApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<CreateReportResult>> CreateReportAsync(CreateReportCommand command);

    [MustUseReturnValue]
    Task<Response<DeleteResultCode>> DeleteReportAsync(DeleteReportCommand command);

    /// <summary>
    /// Bulk deletion by system names returns Unit, while a single DeleteReportAsync returns a
    /// DeleteResultCode.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<Unit>> DeleteReportsBySystemNamesAsync(DeleteReportsBySystemNamesCommand command);

    [MustUseReturnValue]
    Task<Response<IList<Report>>> GetAllReportsAsync(GetAllReportsRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<Report>>> GetReportAsync(GetReportRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<Report>>> GetReportBySystemNameAsync(GetReportBySystemNameRequest request);

    /// <summary>
    /// Descriptors come back as int-keyed pairs, while whole reports come back as plain lists.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<IList<KeyedResult<int, ReportDescriptor>>>> GetReportDescriptorsAsync(GetReportDescriptorsRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<List<ReportHotKey>>>> GetReportHotKeysAsync(GetReportHotKeysRequest request);

    [MustUseReturnValue]
    Task<Response<List<DynamicOption>>> GetReportParameterDynamicOptionsAsync(GetReportParameterDynamicOptionsRequest request);

    /// <summary>
    /// The lookup by system names returns ResponseList&lt;Report&gt;. The other multi-report
    /// lookups instead wrap an IList in a Response.
    /// </summary>
    [MustUseReturnValue]
    Task<ResponseList<Report>> GetReportsBySystemNamesAsync(GetReportsBySystemNamesRequest request);

    [MustUseReturnValue]
    Task<Response<IList<Report>>> GetReportsByTagAsync(GetReportsByTagRequest request);

    [MustUseReturnValue]
    Task<Response<IList<Report>>> GetReportsByTagNameAsync(GetReportsByTagNameRequest request);

    [MustUseReturnValue]
    Task<Response<InitReportingServicesStructureResult>> RestoreReportingServicesStructureAsync(RestoreReportingServicesStructureCommand command);

    [MustUseReturnValue]
    Task<Response<UpdateReportResult>> UpdateReportAsync(UpdateReportCommand command);
}
