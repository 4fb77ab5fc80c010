using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Insights.Web.ServiceClients;

/// <summary>
/// Blocking client for the insights power bi report endpoints; each call returns the server's
/// Response wrapper rather than throwing on a business failure.
/// </summary>
public interface IPowerBiReportApiServiceClient
{
    /// <summary>
    /// This method sends a command to create a power Bi report.
    /// </summary>
    Response<CreateResult> CreatePowerBiReport
        (CreatePowerBiReportCommand command);

    /// <summary>
    /// Delete a powerBiReport.
    /// </summary>
    /// <param name="command">The command's PowerBiReportId property must be the ID of the power Bi report to delete.</param>
    Response<DeleteResultCode> DeletePowerBiReport
        (DeletePowerBiReportCommand command);

    /// <summary>
    /// Retrieve a PowerBiReport.
    /// </summary>
    Response<GetResult<PowerBiReport>> GetPowerBiReport
        (GetPowerBiReportRequest request);

    /// <summary>
    /// Get a page of PowerBiReport.
    /// </summary>
    Response<PowerBiReportPagedResult> GetPowerBiReportPage
        (GetPowerBiReportPageRequest request);

    /// <summary>
    /// Get all PowerBiReport entries.
    /// </summary>
    Response<GetListResult<PowerBiReport>> GetPowerBiReports
        (GetPowerBiReportsRequest request);

    /// <summary>
    /// Update a PowerBiReport.
    /// </summary>
    Response<Unit> UpdatePowerBiReport
        (UpdatePowerBiReportCommand command);

    /// <summary>
    /// Checks whether a PowerBiReport systemName is unique.
    /// </summary>
    /// <param name="request">A string containing a systemName to check for "uniqueness" in the database.</param>
    Response<bool> IsPowerBiReportSystemNameUnique
        (IsPowerBiReportSystemNameUniqueRequest request);

}

/// <summary>
/// Task-based twin of the blocking client with the same operations and request types, so both can
/// be served by one implementation.
/// </summary>
public interface IPowerBiReportApiServiceAsyncClient
{
    /// <summary>
    /// This method sends a command to create a power Bi report.
    /// </summary>
    Task<Response<CreateResult>> CreatePowerBiReportAsync
        (CreatePowerBiReportCommand command);

    /// <summary>
    /// Delete a powerBiReport.
    /// </summary>
    /// <param name="command">The command's PowerBiReportId property must be the ID of the power Bi report to delete.</param>
    Task<Response<DeleteResultCode>> DeletePowerBiReportAsync
        (DeletePowerBiReportCommand command);

    /// <summary>
    /// Retrieve a PowerBiReport.
    /// </summary>
    Task<Response<GetResult<PowerBiReport>>> GetPowerBiReportAsync
        (GetPowerBiReportRequest request);

    /// <summary>
    /// Get a page of PowerBiReport.
    /// </summary>
    Task<Response<PowerBiReportPagedResult>> GetPowerBiReportPageAsync
        (GetPowerBiReportPageRequest request);

    /// <summary>
    /// Get all PowerBiReport entries.
    /// </summary>
    Task<Response<GetListResult<PowerBiReport>>> GetPowerBiReportsAsync
        (GetPowerBiReportsRequest request);

    /// <summary>
    /// Update a PowerBiReport.
    /// </summary>
    Task<Response<Unit>> UpdatePowerBiReportAsync
        (UpdatePowerBiReportCommand command);

    /// <summary>
    /// Checks whether a PowerBiReport systemName is unique.
    /// </summary>
    /// <param name="request">A string containing a systemName to check for "uniqueness" in the database.</param>
    Task<Response<bool>> IsPowerBiReportSystemNameUniqueAsync
        (IsPowerBiReportSystemNameUniqueRequest request);

}
