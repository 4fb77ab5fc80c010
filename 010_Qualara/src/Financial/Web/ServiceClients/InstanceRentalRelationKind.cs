namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Describes how an instance rental relates to an invoice or a sales order.
/// </summary>
public enum InstanceRentalRelationKind
{
    /// <summary>
    /// There is no 0 member, so an unset value matches neither kind.
    /// </summary>
    Invoice = 1,
    SalesOrder = 2
}
