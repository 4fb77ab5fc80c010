// ReSharper disable once CheckNamespace
namespace Qualara.PointOfSale.Web.ServiceClients;

/// <summary>
/// Four special payment kinds numbered 1 to 4. Zero, the default, names none.
/// </summary>
public enum SpecificPaymentType
{
    CashBack = 1,
    
    Rounding = 2,
    
    DebtorAccountMoneyBack = 3,
    
    RefundCouponIssuing = 4,
}
