/*
 * Attachment type name whose value, IncomingEAN, differs from the member name.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public static class EanConstants
    {
        public const string IncomingEanAttachmentTypeSystemName = "IncomingEAN";
    }
}
