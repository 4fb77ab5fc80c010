/*
 * Lists the SeldatixLoginOption fields that a model update can carry, each wrapped in Optional<T>,
 * and the interface binds the update to that entity type. Id has no property here. The target
 * entity is picked by EntityId on UpdateSeldatixLoginOptionCommand instead.
 */
using Qualara.Core.Contract.Api.Commands;
namespace Qualara.Security.Web.ServiceClients;

public class SeldatixLoginOptionModelUpdate : IModelUpdateContract<SeldatixLoginOption>
{
    public Core.Contract.Api.Optional<string> BecomeMemberUrl { get; set; }
    public Core.Contract.Api.Optional<string> CustomerSpecificKey { get; set; }
    public Core.Contract.Api.Optional<string> DisplayName { get; set; }
    public Core.Contract.Api.Optional<bool> ExtendedCheck { get; set; }
    public Core.Contract.Api.Optional<string> FieldIdToCheck { get; set; }
    public Core.Contract.Api.Optional<bool> IsEnabled { get; set; }
    public Core.Contract.Api.Optional<bool> SupportsResetPassword { get; set; }
    public Core.Contract.Api.Optional<string> UserContractCode { get; set; }
    public Core.Contract.Api.Optional<string> SeldatixApiLogin { get; set; }
    public Core.Contract.Api.Optional<string> SeldatixApiPassword { get; set; }
    public Core.Contract.Api.Optional<string> SeldatixBaseUrl { get; set; }
}
