/*
 * Holds two optional usage results for a user: one keyed by UserUsageKind and one with User
 * details.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Upload;

namespace Qualara.Security.Web.ServiceClients;

public class UserUsageModel
{
    public EntityUsage<UserUsageKind>? Usage { get; set; }
    public EntityUsageDetails<User>? UserOnBehalfPrincipalUsageDetails { get; set; }
}
