/*
 * Change set for a manual payment. PaymentId is a plain int that stays 0 if unset, while amount,
 * display name and voucher number are Optional.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class ChangeManualPaymentModel
{
    public Optional<decimal> Amount { get; set; }
    public Optional<string?> DisplayName { get; set; }
    public int PaymentId { get; set; }
    public Optional<string?> VoucherNumber { get; set; }
}
