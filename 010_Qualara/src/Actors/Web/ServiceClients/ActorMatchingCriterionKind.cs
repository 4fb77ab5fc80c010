/*
 * Matching criteria: Email 1, PhoneNumber 2, Organization 3.
 */
namespace Qualara.Actors.Web.ServiceClients;
public enum ActorMatchingCriterionKind
{
    Email = 1,
    PhoneNumber,
    Organization,
}
