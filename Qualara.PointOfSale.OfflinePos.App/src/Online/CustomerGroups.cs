/*
 * Splits the actor groups that have no role into those a customer belongs to and those still open.
 * It also adds or removes one membership at a time. Both methods scope memberships to
 * access.OrganizationalUnitId.
 */
using Qualara.Actors.Web.ServiceClients;
using Qualara.Core.Container;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.App;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

public sealed class CustomerGroups(RegisterAccess access)
{
    private readonly RegisterAccess access = access;

    public async Task<(IReadOnlyList<CustomerGroup> Member, IReadOnlyList<CustomerGroup> Available)> LoadAsync(int customerId) =>
        await access.Session.CallAsync(async (IAppContainer clients) =>
        {
            var potter = (await clients.Resolve<IActorGroupApiServiceAsyncClient>().GetActorGroupsAsync(
                new GetActorGroupsRequest())).UnwrapValue();
            // Groups with a Role are left out, and duplicate ids would make ToDictionary throw.
            Dictionary<int, CustomerGroup> groups = potter
                .Where(it => it.Role == null)
                .ToDictionary(
                    it => it.Id,
                    it => new CustomerGroup(it.Id, it.DisplayName));

            var memberships = (await clients.Resolve<IActorMembershipApiServiceAsyncClient>().GetActorGroupsMembershipsAsync(
                new GetActorGroupsMembershipsRequest
                {
                    ActorId = customerId,
                    OrganizationalUnitId = Optional.ToOptional<int>(access.OrganizationalUnitId)
                })).UnwrapValue();
            // Memberships without a group are skipped. Ids of groups missing from the dictionary,
            // such as role groups, never show up, because the split below walks groups.Values.
            HashSet<int> memberIds = memberships
                .Where(it => it.Group != null)
                .Select(it => it.Group.Id)
                .ToHashSet();

            // Example: groups 1 "b", 2 "A" and 3 "c" with membership {3} give Member [c] and
            // Available [A, b], with names ordered ignoring case.
            var member = groups.Values
                .Where(it => memberIds.Contains(it.Id))
                .OrderBy(it => it.Name, StringComparer.CurrentCultureIgnoreCase)
                .ToList();
            var available = groups.Values
                .Where(it => !memberIds.Contains(it.Id))
                .OrderBy(it => it.Name, StringComparer.CurrentCultureIgnoreCase)
                .ToList();

            return ((IReadOnlyList<CustomerGroup>)member, (IReadOnlyList<CustomerGroup>)available);
        }, nameof(LoadAsync));

    /// <summary>
    /// Sends a single Add or Remove operation for the customer and group pair. The response is
    /// checked with EnsureSuccess instead of unwrapping a value, and true is only the lambda's
    /// result.
    /// </summary>
    public Task SetAsync(int customerId, int groupId, bool member) =>
        access.Session.CallAsync(async (IAppContainer clients) =>
        {
            (await clients.Resolve<IActorMembershipApiServiceAsyncClient>().UpdateActorGroupsMembershipAsync(
                new UpdateActorGroupsMembershipCommand
                {
                    Operations =
                    [
                        new()
                        {
                            ActorId = customerId,
                            Group = new GroupReference { Id = groupId },
                            Operation = member
                                ? MembershipOperationType.Add
                                : MembershipOperationType.Remove,
                            OrganizationalUnitId = access.OrganizationalUnitId
                        }
                    ]
                })).EnsureSuccess();

            return true;
        }, nameof(SetAsync));
}
