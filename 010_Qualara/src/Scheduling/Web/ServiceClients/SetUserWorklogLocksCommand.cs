/*
 * Command with two required read-only lists: UserWorklogLockChange entries in Locks, and a
 * separate list of unlocked user ids.
 */
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Scheduling.Web.ServiceClients
{
    public class SetUserWorklogLocksCommand : ICommand
    {
        public required IReadOnlyList<UserWorklogLockChange> Locks { get; set; }
        public required IReadOnlyList<int> UnlockedUserIds { get; set; }
    }
}
