/*
 * Result codes for withdrawing from a gift card, numbered 1 to 6 in declaration order.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public enum CreateGiftCardWithdrawResultCode
    {
        Success = 1,
        GiftCardNotExists,
        GiftCardNotSold,
        WithdrawAlreadyExists,
        NotEnoughMoney,
        GiftCardIsDiscarded
    }
}
