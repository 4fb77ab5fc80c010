/*
 * Sale fields to sort by, numbered 1 to 17 with no gaps. The zero default names no member, so an
 * unset sort field does not mean IdentifierNumeric.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public enum SaleSortProperty
{
    IdentifierNumeric = 1,
    State = 2,
    PublicNote = 3,
    InternalNote = 4,
    OperatorName = 5,
    TotalWithDiscount = 6,
    CustomerDisplayName = 7,
    UpdatedAt = 8,
    OrganizationalUnitId = 9,
    CreatedAt = 10,
    CompletedAt = 11,
    TotalWithReferencedCharges = 12,
    CashRegisterDisplayName = 13,
    MarkedInDeliveryAt = 14,
    DeliveredAt = 15,
    PlannedAcquisitionDate = 16,
    CustomerIdentifier = 17,
}
