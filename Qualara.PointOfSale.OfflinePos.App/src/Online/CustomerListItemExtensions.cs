using Qualara.PointOfSale.OfflinePos.Store;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>
/// Glue between the lightweight <see cref="CustomerListItem"/> used by
/// the customers list and the <see cref="CustomerInfo"/> DTO.
/// </summary>
public static class CustomerListItemExtensions
{
    /// <summary>
    /// Projects a list row into a <see cref="CustomerInfo"/>.
    /// When <paramref name="customer"/> exists only on the device
    /// (<see cref="CustomerListItem.IsOnDevice"/>), <c>Id</c> is left null;
    /// the locally-allocated id is carried in <c>LocalId</c>.
    /// </summary>
    public static CustomerInfo ToCustomerInfo(this CustomerListItem customer) => new()
    {
        Id           = customer.IsOnDevice ? null : customer.Id,
        LocalId      = customer.LocalId,
        Name         = customer.Name,
        Kind         = customer.IsCompany ? CustomerKinds.Organization : CustomerKinds.Person,
        Phone        = customer.Phone,
        Email        = customer.Email,
        Address      = customer.Address,
        PostalCode   = customer.PostalCode,
        City         = customer.City,
        DebtorCategory = customer.DebtorCategory,
        Balance      = customer.Balance,
        LoyaltyPoints = customer.LoyaltyPoints,
    };
}
