/*
 * Command to queue an email to accounting actors of one organizational unit, using a MessageInfo
 * from the communication service clients.
 */
using Qualara.Communication.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using System.Collections.Generic;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class QueueEmailForAccountingActorsCommand : ICommandWithResult<QueueEmailForAccountingActorsResult>,IRequest
    {
        /// <summary>
        /// Actor group id, debtor category system name and attachment media item ids are Optional;
        /// only Message and OrganizationalUnitId are required, and the result is a kind.
        /// </summary>
        public Optional<int> ActorGroupId { get; set; }
        public Optional<IList<int>> AttachmentsMediaItemIds { get; set; }
        public Optional<string> DebtorCategorySystemName { get; set; }
        public required MessageInfo Message { get; set; }
        public required int OrganizationalUnitId { get; set; }
    }
}
