/*
 * Batch of MembershipOperation entries, required and not Optional, with Unit as its result; it
 * also implements IMayDependOnInputCommand<TrusteeReference>, matching the result type of
 * UpdateGroupCommand.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Security.Web.ServiceClients
{
    public class UpdateMembershipCommand
        : ICommandWithResult<Unit>, IMayDependOnInputCommand<TrusteeReference>
    {
        public required IList<MembershipOperation> Operations { get; set; }
    }
}
