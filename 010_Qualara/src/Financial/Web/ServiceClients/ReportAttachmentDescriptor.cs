/*
 * Mirrors ReportAttachment field for field, but declares its own name-and-integer parameter type
 * next to it in this file instead of reusing ReportAttachmentIntParameter.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class ReportAttachmentDescriptor
{
    public string FileName { get; set; }
    public ReportAttachmentDescriptorIntParameter Parameter { get; set; }
    public int ReportId { get; set; }
}

public class ReportAttachmentDescriptorIntParameter
{
    public string Name { get; set; }
    public int Value { get; set; }
}
