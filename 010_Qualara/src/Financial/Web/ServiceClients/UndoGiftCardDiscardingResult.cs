/*
 * Carries the result code of undoing a gift card discard.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public class UndoGiftCardDiscardingResult
    {
        public UndoGiftCardDiscardingResultCode ResultCode { get; set; }
    }
}
