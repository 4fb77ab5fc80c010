/*
 * IRequest type that bundles optional email, organization and phone matching criteria and an
 * optional role system name. None of them is required by the initializer.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Actors.Web.ServiceClients;

public class GetMatchingActorsRequest : IRequest
{
    public Optional<EmailMatchingCriterion> EmailCriterion { get; set; }
    public Optional<OrganizationMatchingCriterion> OrganizationCriterion { get; set; }
    public Optional<PhoneMatchingCriterion> PhoneCriterion { get; set; }
    public Optional<string> RoleSystemName { get; set; }
}
