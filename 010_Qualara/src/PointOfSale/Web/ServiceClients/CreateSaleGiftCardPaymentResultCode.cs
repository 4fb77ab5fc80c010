namespace Qualara.PointOfSale.Web.ServiceClients;

/// <summary>
/// WithdrawAlreadyExists and GiftCardNotSold share the value 5, so reverse lookup is ambiguous.
/// </summary>
public enum CreateSaleGiftCardPaymentResultCode
{
    Success = 1,
    SaleNotExists = 2,
    GiftCardNotExists = 3,
    NotEnoughMoney = 4,
    WithdrawAlreadyExists = 5,
    GiftCardNotSold = 5,
}
