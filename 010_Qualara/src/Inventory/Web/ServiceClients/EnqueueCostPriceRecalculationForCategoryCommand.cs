/*
 * Command carrying only a required category id, implementing plain ICommand rather than a
 * result-typed command.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class EnqueueCostPriceRecalculationForCategoryCommand: ICommand
{
    public required int CategoryId { get; set; }
}
