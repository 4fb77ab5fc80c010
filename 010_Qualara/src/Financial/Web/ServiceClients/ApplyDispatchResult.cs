/*
 * Result of applying a dispatch: a code, a nullable payment capture result and a list of blocked
 * account numbers.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public class ApplyDispatchResult
    {
        /// <summary>
        /// Has no initializer, so this list is null until set.
        /// </summary>
        public IReadOnlyList<int> BookingBlockedFinancialAccountNumbers { get; set; }
        public CapturePaymentResult? CapturePaymentResult { get; set; }
        public ApplyDispatchResultCode Code { get; set; }
    }
}
