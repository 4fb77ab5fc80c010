/*
 * One attachment whose content is held as a string, plus a file name.
 */
namespace Qualara.Communication.Web.ServiceClients
{
    public class ServiceAttachmentModel
    {
        public string Content { get; set; }
        public string FileName { get; set; }
    }
}
