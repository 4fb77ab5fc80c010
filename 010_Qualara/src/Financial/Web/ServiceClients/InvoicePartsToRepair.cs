namespace Qualara.Financial.Web.ServiceClients;

using System;

/// <summary>
/// Describes the parts which needs to repair.
/// </summary>
[Flags]
public enum InvoicePartsToRepair
{
    /// <summary>
    /// Based on ActorsOrganizationIdentifier.
    /// </summary>
    ActorsOrganizationIdentifier = 1,

    /// <summary>
    /// Based on ActorsEan.
    /// </summary>
    ActorsEan = 2,
}
