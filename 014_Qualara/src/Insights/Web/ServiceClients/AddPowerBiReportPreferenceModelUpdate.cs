/*
 * Model update adding a report preference to a PowerBiReport: the accounting metadata record id
 * and report id are required, and the report page id is Optional.
 */
using System;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Insights.Web.ServiceClients;

public class AddPowerBiReportPreferenceModelUpdate : IModelUpdateContract<PowerBiReport>
{
    public required int AccountingMetadataRecordId { get; set; }

    public required Guid ReportId { get; set; }

    public Optional<string> ReportPageId { get; set; }
}
