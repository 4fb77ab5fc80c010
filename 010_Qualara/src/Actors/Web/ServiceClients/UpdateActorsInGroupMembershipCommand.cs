/*
 * Command with a required list of membership operations; it returns Unit and implements
 * IMayDependOnInputCommand for GroupReference.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Response.Result;
using System.Collections.Generic;
 
namespace Qualara.Actors.Web.ServiceClients
{
    public class UpdateActorsInGroupMembershipCommand : ICommandWithResult<Unit>, IMayDependOnInputCommand<GroupReference>
    {
        public required IList<MembershipOperation> Operations { get; set; }
    }
}
