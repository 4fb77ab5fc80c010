namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// The numbers are fixed from 1.
/// </summary>
public enum SalesOrderPredefinedFieldKind
{
    /// <summary>
    /// The field for saving sales order contact person information
    /// </summary>
    ContactPerson = 1,

    /// <summary>
    /// The field for saving sales order requestor information
    /// </summary>
    Requestor = 2,
}
