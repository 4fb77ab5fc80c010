/*
 * Result code of linking an email to an entity, plus the names of attachment files that were not
 * copied.
 */
using System.Collections.Generic;

namespace Qualara.Communication.Web.ServiceClients;

public class LinkIncomingEmailToEntityResult
{
    public LinkIncomingEmailToEntityResult()
    {
        this.NotCopiedAttachmentFileNames = new List<string>();
    }

    public IList<string> NotCopiedAttachmentFileNames { get; set; }

    public LinkIncomingEmailToEntityResultCode ResultCode { get; set; }
}
