namespace Qualara.Actors.Web.ServiceClients;

public class OrganizationMatchingCriterion
{
    public required string OrganizationName { get; set; }
}
