/*
 * Ways to open a report. The values are implicit, so Download is 0 and reordering the members
 * renumbers them.
 */
#nullable enable

using Qualara.Core.Contract.Api.Enums;

namespace Qualara.Reports.Web.ServiceClients
{
    [GenerateStringHandlerEnumValues]
    public enum OpenReportMode
    {
        Download,
        OpenInClient,
        OpenInAgent,
    }
}
