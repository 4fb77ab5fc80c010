/*
 * The outcome of an upload: its kind and an optional media item id.
 */
namespace Qualara.Reports.Web.ServiceClients;

using Qualara.Reports.Web.ServiceClients;

public class UploadGeneratedReportToMediaResult
{
    public UploadGeneratedReportToMediaResultKind Kind { get; set; }

    public int? MediaItemId { get; set; }
}
