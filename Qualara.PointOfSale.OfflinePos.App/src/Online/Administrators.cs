/*
 * Asks the membership service whether the given user id belongs to the group named Administrators,
 * identifying the group by its name rather than an id, and returns the service's boolean answer.
 */
namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>Checks whether a user belongs to the Administrators group.</summary>
public static class Administrators
{
    public static async Task<bool> IsMemberAsync(Qualara.Core.Container.IAppContainer clients, int userId)
    {
        // The membership client is resolved from the container on every call rather than held in a
        // field.
        var r = await clients.Resolve<Qualara.Security.Web.ServiceClients.IMembershipApiServiceAsyncClient>()
            .IsGroupMemberAsync(new Qualara.Security.Web.ServiceClients.IsGroupMemberRequest {
                TrusteeId = Qualara.Core.Contract.Api.Optional.ToOptional(userId),
                GroupName = Qualara.Core.Contract.Api.Optional.ToOptional("Administrators"),
                IdentifyBy = Qualara.Security.Web.ServiceClients.IdentifyGroupBy.Name,
            });
        return r.UnwrapValue();
    }
}
