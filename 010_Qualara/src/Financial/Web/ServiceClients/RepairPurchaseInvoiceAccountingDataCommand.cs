/*
 * Command with a required purchase invoice id; the item-restricting flag is an Optional<bool> and
 * does not have to be set.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public class RepairPurchaseInvoiceAccountingDataCommand : ICommand
{
    public Optional<bool> RepairOnlyItemsCannotBeBooked { get; set; }
    public required int PurchaseInvoiceId { get; set; }
}
