namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Flags used to specify what should be included in the parts to repair result.
/// </summary>
[Flags]
public enum SalesOrderPartsToRepair
{
    /// <summary>
    /// Indicates that the actors (organization and owner) should be included.
    /// </summary>
    ActorsOrganizationIdentifier = 1,

    /// <summary>
    /// Indicates that the state kind information should be included.
    /// </summary>
    State = 2,
}
