/*
 * Result of discarding a gift card, carrying only its outcome code.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class DiscardGiftCardResult
{
    public DiscardGiftCardResultCode ResultCode { get; set; }
}
