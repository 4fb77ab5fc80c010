/*
 * Lets types that carry an email expose its MessageInfo and optional attachment media ids in one
 * shape.
 */
using Qualara.Core.Contract.Api;
using System.Collections.Generic;

namespace Qualara.Communication.Web.ServiceClients
{
    public interface IHaveEmailMessage
    {
        Optional<IList<int>> AttachmentsMediaItemIds { get; set; }
        
        MessageInfo Message { get; set; }
    }
}
