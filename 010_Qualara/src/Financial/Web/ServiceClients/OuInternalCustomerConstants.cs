namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Constants related to organizational unit internal customers
/// </summary>
public static class OuInternalCustomerConstants
{
    /// <summary>
    /// Field display name
    /// </summary>
    public const string FieldDisplayName = "Internal Customers";

    /// <summary>
    /// Field system name
    /// </summary>
    public const string FieldSystemName = "InternalCustomers";

    /// <summary>
    /// Organizational unit internal customer actor relation
    /// </summary>
    public const string ActorRelationTypeOrganizationalUnitInternalCustomer =
        "OrganizationalUnit_InternalCustomer";
}
