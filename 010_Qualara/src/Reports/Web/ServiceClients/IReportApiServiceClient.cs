/*
 * Synchronous calls to create, update, delete and query reports, and to restore a
 * reporting-services structure. Every call takes a single Command or Request object. Queries
 * select reports by request, system name, system names or tag, and results arrive in a Response or
 * ResponseList wrapper.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Reports.Web.ServiceClients;

public interface IReportApiServiceClient
{
    [MustUseReturnValue]
    Response<CreateReportResult> CreateReport(CreateReportCommand command);

    [MustUseReturnValue]
    Response<DeleteResultCode> DeleteReport(DeleteReportCommand command);

    [MustUseReturnValue]
    Response<Unit> DeleteReportsBySystemNames(DeleteReportsBySystemNamesCommand command);

    [MustUseReturnValue]
    Response<IList<Report>> GetAllReports(GetAllReportsRequest request);

    [MustUseReturnValue]
    Response<GetResult<Report>> GetReport(GetReportRequest request);

    [MustUseReturnValue]
    Response<GetResult<Report>> GetReportBySystemName(GetReportBySystemNameRequest request);

    [MustUseReturnValue]
    Response<IList<KeyedResult<int, ReportDescriptor>>> GetReportDescriptors(GetReportDescriptorsRequest request);

    /// <summary>
    /// Hot keys come as a List wrapped in GetResult, one layer deeper than the IList returned by
    /// GetAllReports.
    /// </summary>
    [MustUseReturnValue]
    Response<GetResult<List<ReportHotKey>>> GetReportHotKeys(GetReportHotKeysRequest request);

    /// <summary>
    /// Returns a concrete List of DynamicOption objects, not an IList.
    /// </summary>
    [MustUseReturnValue]
    Response<List<DynamicOption>> GetReportParameterDynamicOptions(GetReportParameterDynamicOptionsRequest request);

    [MustUseReturnValue]
    ResponseList<Report> GetReportsBySystemNames(GetReportsBySystemNamesRequest request);

    /// <summary>
    /// There are two tag lookups, one by the request's tag selection and one by tag name. Both
    /// return an IList of reports.
    /// </summary>
    [MustUseReturnValue]
    Response<IList<Report>> GetReportsByTag(GetReportsByTagRequest request);

    [MustUseReturnValue]
    Response<IList<Report>> GetReportsByTagName(GetReportsByTagNameRequest request);

    [MustUseReturnValue]
    Response<InitReportingServicesStructureResult> RestoreReportingServicesStructure(RestoreReportingServicesStructureCommand command);

    [MustUseReturnValue]
    Response<UpdateReportResult> UpdateReport(UpdateReportCommand command);
}
