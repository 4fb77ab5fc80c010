/*
 * Names a report by id, together with a file name and one integer parameter.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class ReportAttachment
{
    public string FileName { get; set; }
    public ReportAttachmentIntParameter Parameter { get; set; }
    public int ReportId { get; set; }
}
