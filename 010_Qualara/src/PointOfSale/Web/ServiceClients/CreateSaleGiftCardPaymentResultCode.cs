namespace Qualara.PointOfSale.Web.ServiceClients;

/// <summary>
/// Each code has its own value, so WithdrawAlreadyExists and GiftCardNotSold stay apart.
/// </summary>
public enum CreateSaleGiftCardPaymentResultCode
{
    Success = 1,
    SaleNotExists = 2,
    GiftCardNotExists = 3,
    NotEnoughMoney = 4,
    WithdrawAlreadyExists = 5,
    GiftCardNotSold = 6,
}
