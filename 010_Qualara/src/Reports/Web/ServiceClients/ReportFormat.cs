/*
 * Report output formats with explicit values 1 to 4, so the default value 0 names no member.
 */
#nullable enable

using Qualara.Core.Contract.Api.Enums;

namespace Qualara.Reports.Web.ServiceClients
{
    [GenerateStringHandlerEnumValues]
    public enum ReportFormat
    {
        Pdf = 1,
        Xlsx = 2,
        PdfEmailAttachment = 3,
        Csv = 4,
    }
}
