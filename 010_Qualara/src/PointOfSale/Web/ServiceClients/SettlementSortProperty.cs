// ReSharper disable once CheckNamespace
namespace Qualara.PointOfSale.Web.ServiceClients;

/// <summary>
/// Settlement fields to sort by, numbered 1 to 13 with no gaps. The zero default matches no member,
/// so an unset sort field names no property.
/// </summary>
public enum SettlementSortProperty
{
    Identifier = 1,
    SettlementDate = 2,
    CashAmountAtOpening = 3,
    TotalCashAmount = 4,
    CashRegisterDisplayName = 5,
    OperatorName = 6,
    State = 7,
    OrganizationalUnitId = 8,
    FirstCreatedSaleIdentifierNumeric = 9,
    LastCreatedSaleIdentifierNumeric = 10,
    CreatedAt = 11,
    UpdatedAt = 12,
    PerformedAt = 13
}
