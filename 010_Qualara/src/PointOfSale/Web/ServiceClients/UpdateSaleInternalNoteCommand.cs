/*
 * A command that carries a sale id and new internal note text, both required in the object
 * initializer.
 */
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class UpdateSaleInternalNoteCommand : ICommand
{
    public required string InternalNote { get; set; }
    public required int SaleId { get; set; }
}
