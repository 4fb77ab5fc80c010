/*
 * Changes purchase settings with a required list of loading or discount updates. It takes no
 * entity id, and the result is Unit.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients;

public class UpdatePurchaseSettingsCommand
    : ICommandWithResult<Unit>,
      ICommand,
      IRequest,
      IPolymorphicModel,
      IReturnResultContract<Unit>
{
    /// <summary>
    /// Required with no default, so the caller must set it.
    /// </summary>
    public required IList<ChangePurchaseSettingLoadingOrDiscountModelUpdate> LoadingOrDiscountUpdates { get; set; }
}
