/*
 * Command that attaches receipt text to a sale refund, with both properties required in
 * initializers.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients;

/// <summary>
/// Unlike AssignSaleReceiptCommand, this declares a result type, Unit, through both
/// ICommandWithResult and IReturnResultContract.
/// </summary>
public class AssignSaleRefundReceiptCommand : ICommandWithResult<Unit>, ICommand, IRequest, IPolymorphicModel, IReturnResultContract<Unit>
{
    public required string ReceiptText { get; set; }
    public required int SaleRefundId { get; set; }
}
