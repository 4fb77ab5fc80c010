namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Kind of field to sync from sales order into product instance
/// </summary>
public enum SalesOrderFieldToProductInstanceSyncKind
{
    /// <summary>
    /// Register plate
    /// </summary>
    RegNumber = 1,

    /// <summary>
    /// Bike serial number
    /// </summary>
    SerialNumber = 2,

    /// <summary>
    /// Eav attribute storing values either for bike or registration part
    /// </summary>
    Attribute = 3,
}
