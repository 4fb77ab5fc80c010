/*
 * Account data for a new actor's user: a required user name and password, a case-insensitivity
 * flag, a nullable organizational unit and an optional skip-email-propagation flag.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Actors.Web.ServiceClients;

public class NewActorUserInfo
{
    public bool IsPasswordCaseInsensitive { get; set; }

    public int? OrganizationalUnitId { get; set; }

    public required string Password { get; set; }

    public Optional<bool> SkipEmailPropagation { get; set; }

    public required string UserName { get; set; }
}
