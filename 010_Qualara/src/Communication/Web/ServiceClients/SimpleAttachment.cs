/*
 * An attachment with raw byte content and a file name, as used by MessageInfo.Attachments.
 */
using Qualara.Core.Contract.Api.Localization;

namespace Qualara.Communication.Web.ServiceClients
{
    public class SimpleAttachment
    {
        public byte[] Content { get; set; }
        public string FileName { get; set; }
    }
}
