/*
 * Resends the emails whose ids are listed and returns a SendEmailsOperationResult, a type that
 * declares no members.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using System.Collections.Generic;

namespace Qualara.Communication.Web.ServiceClients
{
    public class ResendEmailMessagesCommand : ICommandWithResult<SendEmailsOperationResult>
    {
        public required List<int> EmailIds { get; set; }
    }
}
