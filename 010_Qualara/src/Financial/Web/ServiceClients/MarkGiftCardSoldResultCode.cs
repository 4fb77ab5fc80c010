/*
 * Gives the outcome of marking a gift card sold: success or one of three refusals.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum MarkGiftCardSoldResultCode
{
    Success = 1,
    GiftCardNotExists = 2,
    GiftCardAlreadySold = 3,
    GiftCardIsDiscarded = 4,
}
