/*
 * A named integer value that serves as ReportAttachment's single parameter.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class ReportAttachmentIntParameter
{
    public string Name { get; set; }
    public int Value { get; set; }
}
