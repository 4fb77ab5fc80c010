/*
 * Result of uploading a generated report to media: success, or not ready yet.
 */
#nullable enable

using Qualara.Core.Contract.Api.Enums;

namespace Qualara.Reports.Web.ServiceClients
{
    [GenerateStringHandlerEnumValues]
    public enum UploadGeneratedReportToMediaResultKind
    {
        Success = 1,
        NotReady = 2,
    }
}
