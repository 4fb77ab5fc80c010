/*
 * Changes user properties of one incoming email message. Only MessageId is required; the category
 * ids change set, the date and the note are Optional and may be left unset.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Localization;
using System;

namespace Qualara.Communication.Web.ServiceClients
{
    public class UpdateIncomingEmailMessageUserPropertiesCommand : ICommand
    {
        public Optional<IncomingEmailCategoryIdsChangeSet> CategoryIdsChangeSet { get; set; }
        public Optional<DateTimeOffset> Date { get; set; }
        public required int MessageId { get; set; }
        public Optional<string> Note { get; set; }
    }
}
