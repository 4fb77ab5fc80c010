/*
 * Result codes for starting data extraction on an incoming email, numbered from 1 to 3.
 */
namespace Qualara.Communication.Web.ServiceClients
{
    public enum StartIncomingEmailMessageDataExtractionResultCode
    {
        Success = 1,
        NotEnabledBySettings,
        NoPdfAttachment
    }
}
