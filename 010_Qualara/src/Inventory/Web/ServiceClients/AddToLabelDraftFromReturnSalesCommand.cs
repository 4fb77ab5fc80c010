/*
 * Command that adds items from return sales within a date period to a label draft; both members
 * are required.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients;

public class AddToLabelDraftFromReturnSalesCommand : ICommand
{
    public required int LabelDraftId { get; set; }
    public required Range<DateTime> Period { get; set; }
}
