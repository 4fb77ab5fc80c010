namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Product instance related actors? relation kind
/// </summary>
[Flags]
public enum ProductInstanceActorRelationKind
{
    /// <summary>
    /// None is 0, so combining flags with bitwise OR starts from an empty set, and a check of
    /// HasFlag(None) is always true.
    /// </summary>
    None = 0,

    /// <summary>
    /// Customer is the item owner
    /// </summary>
    Owner = 1,

    /// <summary>
    /// Customer is invoiced for the item
    /// </summary>
    Invoice = 2,

    /// <summary>
    /// Customer is somehow related to the item
    /// e.g. the service which is invoiced is for a given customer
    /// while the item is owned by someone else
    /// </summary>
    Related = 4,

    /// <summary>
    /// Customer is other payer than item owner
    /// </summary>
    OtherPayer = 8,
}
