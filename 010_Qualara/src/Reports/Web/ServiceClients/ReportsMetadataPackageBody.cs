/*
 * The body of a reports metadata package: report file contents to override, help tag links,
 * reports, tags, and tag system names to remove. Each is a read-only list, and none is set by
 * default, so any of them may be null.
 */
namespace Qualara.Reports.Web.ServiceClients
{
    using Qualara.Core.Contract.Api;
    using Qualara.Core.Contract.Api.Requests;
    using System.Collections.Generic;

    public class ReportsMetadataPackageBody
    {
        public IReadOnlyList<MetadataReportFileContent> ReportFileContentsToOverride { get; set; }
        public IReadOnlyList<ReportHelpTagMetadataModel> ReportHelpTagMetadataModels { get; set; }
        public IReadOnlyList<MetadataReport> Reports { get; set; }
        public IReadOnlyList<MetadataTag> Tags { get; set; }
        public IReadOnlyList<string> TagSystemNamesToRemove { get; set; }
    }
}
