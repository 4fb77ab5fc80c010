/*
 * Gift card deletion results, numbered 1 to 3.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public enum DeleteGiftCardResultCode
    {
        Success = 1,
        HasWithdraws,
        GiftCardSold
    }
}
