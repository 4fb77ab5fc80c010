/*
 * Withdraw outcome: a result code and nullable withdraw data.
 */
#nullable enable

namespace Qualara.Financial.Web.ServiceClients
{
    public class CreateGiftCardWithdrawResult
    {

        public CreateGiftCardWithdrawResultCode ResultCode { get; set; }

        public GiftCardWithdrawData? WithdrawData { get; set; }
    }
}
