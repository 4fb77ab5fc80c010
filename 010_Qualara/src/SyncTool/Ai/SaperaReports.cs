using Qualara.Core.Contract.Api;
using Qualara.Reports.Web.ServiceClients;
using Qualara.SyncTool.Common;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace Qualara.SyncTool.Ai;

// Thin wrappers over the Reports API, used to report how a completed sync went.
// The sync looks the report up by system name at run time and generates it through
// the public service client.
public static class SaperaReports
{
  // The system name is how a run refers to its report, so the tool never depends
  // on the database id of the report it happens to be running on.
  public static int? FindId(ModelController controller, string systemName)
  {
    var result = controller.Resolve<IReportApiServiceClient>().GetReportBySystemName(new GetReportBySystemNameRequest
    {
      SystemName = systemName
    }).UnwrapValue();

    return result.GetValueOrDefault()?.Id;
  }

  // GenerateReport enqueues the report; its status is then polled until the result
  // is ready, failed, or the timeout is reached.
  public static byte[] Download(ModelController controller, int reportId, IReadOnlyList<ReportParameterValue> parameters, ReportFormat format, int timeoutSeconds, CancellationToken cancellationToken)
  {
    var client = controller.Resolve<IReportGenerationApiServiceClient>();

    var generated = client.GenerateReport(new()
    {
      ReportId = reportId,
      Format = format.ToOptional(),
      Parameters = parameters.Count > 0 ? parameters.ToOptional() : null
    }).UnwrapValue();

    if (generated!.ResultKind != GenerateReportResultKind.ReportEnqueued)
      throw new InvalidOperationException($"The report was not queued ({generated.ResultKind}).");

    // This counts the seconds slept, not wall-clock time, so the time spent on requests is not
    // included in the limit.
    var deadline = 0;

    while (deadline < timeoutSeconds)
    {
      // Cancellation is checked only before each status request, not during the sleep.
      cancellationToken.ThrowIfCancellationRequested();

      var status = client.GetQueuedReportStatus(new() { ReportQueuedItemId = generated.QueuedOperationId }).UnwrapValue()!;

      if (status.ResultKind == GetQueuedReportStatusResultKind.Success)
      {
        using var reportStream = client.GetGeneratedReportStream(new()
        {
          ReportFileAccessToken = status.ReportFileAccessToken!
        }).UnwrapValue()!;

        using var buffer = new MemoryStream();
        // The whole report is held in memory.
        reportStream.Stream!.CopyTo(buffer);

        return buffer.ToArray();
      }

      // Anything other than success or retry means the report failed.
      if (status.ResultKind != GetQueuedReportStatusResultKind.RetryWithDelay)
        throw new InvalidOperationException($"The report failed ({status.ResultKind}){(status.Error is not { } error ? "" : $": {error}")}.");

      // A delay of zero or less is raised to one second. This avoids a busy loop and makes sure
      // deadline always grows.
      var delay = Math.Max(1, status.RetryDelayInSeconds);
      Thread.Sleep(delay * 1000);
      deadline += delay;
    }

    throw new TimeoutException($"The report wasn't ready within {timeoutSeconds} seconds.");
  }

  public static ReportParameterValue Int(string name, int value) => new()
  {
    Name = name,
    Value = new ParameterValue { ParameterKind = ReportParameterKind.Integer, IntValue = value.ToOptional() }
  };

  public static ReportParameterValue Text(string name, string value) => new()
  {
    Name = name,
    Value = new ParameterValue { ParameterKind = ReportParameterKind.String, StringValue = value.ToOptional() }
  };
}
