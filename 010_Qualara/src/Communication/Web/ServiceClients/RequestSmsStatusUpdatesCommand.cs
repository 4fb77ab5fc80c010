/*
 * A command with no fields. Sending it asks for SMS status updates and yields an
 * SmsStatusConfirmationKind.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Localization;
using Microsoft.VisualBasic;

namespace Qualara.Communication.Web.ServiceClients
{
    public class RequestSmsStatusUpdatesCommand : ICommandWithResult<SmsStatusConfirmationKind>
    {
    }
}
