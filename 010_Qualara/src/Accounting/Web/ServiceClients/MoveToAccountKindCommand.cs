/*
 * Command to move one account, by id, to a given AccountKind; the outcome comes back as a
 * MoveToAccountKindResult with a result code.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;


namespace Qualara.Accounting.Web.ServiceClients
{
    public class MoveToAccountKindCommand :
        ICommandWithResult<MoveToAccountKindResult>,
        IRequest
    {
        public required int AccountId { get; set; }
        public required AccountKind AccountKind { get; set; }
    }
}
