/*
 * Default is 7 (Identifier, Email and Phone) and excludes the organization flags 8 and 16.
 */
namespace Qualara.Actors.Web.ServiceClients;

[Flags]
public enum ActorPatternKind
{
    Identifier = 1,
    Email = 2,
    Phone = 4,
    Default = Identifier | Email | Phone,
    OrganizationalIdentifier = 8,
    OrganizationName = 16,
}
