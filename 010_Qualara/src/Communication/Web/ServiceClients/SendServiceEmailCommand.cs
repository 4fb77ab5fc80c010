/*
 * Sends an email whose extra attachments, if any, are given as ServiceAttachmentModel entries that
 * hold string content and a file name.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Localization;
using System.Collections.Generic;

namespace Qualara.Communication.Web.ServiceClients
{
    public class SendServiceEmailCommand : ICommand
    {
       public required MessageInfo Message { get; set; }
        public Optional<IList<ServiceAttachmentModel>> ServiceAttachments { get; set; }
    }
}
