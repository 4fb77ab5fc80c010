/*
 * Command that cancels a payment operation identified by a Guid, together with the result class it
 * declares.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.PointOfSale.Web.ServiceClients;

/// <summary>
/// The declared result is a class that wraps the result code, rather than the bare code used by the
/// gift card and coupon cancel commands.
/// </summary>
public class CancelSaleMobilePayOperationCommand : ICommandWithResult<CancelSaleMobilePayOperationResult>, ICommand, IRequest, IPolymorphicModel, IReturnResultContract<CancelSaleMobilePayOperationResult>
{
    public required Guid MobilePayPaymentId { get; set; }
}

public class CancelSaleMobilePayOperationResult
{
    public CancelSaleMobilePayOperationResultCode ResultCode { get; set; }
}
