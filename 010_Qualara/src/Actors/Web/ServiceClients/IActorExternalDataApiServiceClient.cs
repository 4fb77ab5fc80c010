/*
 * Synchronous contract for updating actors' external data in three areas. The accounting and
 * financial updates each return their own result type, while the inventory update returns
 * Response<Unit>, so only the wrapper reports its outcome.
 */
namespace Qualara.Actors.Web.ServiceClients
{
    using Qualara.Core.Contract.Api.Attributes;
    using Qualara.Core.Contract.Api.OrganizationalUnits;
    using Qualara.Core.Contract.Api.Response;
    using Qualara.Core.Contract.Api.Response.Result;

	public interface IActorExternalDataApiServiceClient
	{

        [MustUseReturnValue]
        Response<UpdateActorsAccountingExternalDataResult> UpdateActorsAccountingExternalData(UpdateActorsAccountingExternalDataCommand command);


        [MustUseReturnValue]
        Response<UpdateActorsFinancialDataResult> UpdateActorsFinancialData(UpdateActorsFinancialDataCommand command);

        #region UpdateActorsInventoryExternalDataCommand


        [MustUseReturnValue]
        Response<Unit> UpdateActorsInventoryExternalData(UpdateActorsInventoryExternalDataCommand command);

        #endregion
    }
}
