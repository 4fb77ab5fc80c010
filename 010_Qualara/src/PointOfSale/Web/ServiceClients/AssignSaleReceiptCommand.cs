/*
 * Command that attaches generated receipt text and its generation time to a sale; an initializer
 * must set all three properties.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class AssignSaleReceiptCommand : ICommand, IRequest, IPolymorphicModel
{
    public required DateTimeOffset GeneratedAt { get; set; }
    public required string ReceiptText { get; set; }
    public required int SaleId { get; set; }
}
