/*
 * Async contract for pushing external data onto actors in accounting, financial and inventory
 * flavours, extending the synchronous interface so implementations supply both forms. Each method
 * takes its sync twin's command type and wraps the same Response in a Task.
 */
using System.Threading.Tasks;

namespace Qualara.Actors.Web.ServiceClients
{
    using Qualara.Core.Contract.Api.Attributes;
    using Qualara.Core.Contract.Api.OrganizationalUnits;
    using Qualara.Core.Contract.Api.Response;
    using Qualara.Core.Contract.Api.Response.Result;

	public interface IActorExternalDataApiServiceAsyncClient : IActorExternalDataApiServiceClient
	{

        [MustUseReturnValue]
        Task<Response<UpdateActorsAccountingExternalDataResult>> UpdateActorsAccountingExternalDataAsync(UpdateActorsAccountingExternalDataCommand command);


        [MustUseReturnValue]
        Task<Response<UpdateActorsFinancialDataResult>> UpdateActorsFinancialDataAsync(UpdateActorsFinancialDataCommand command);

        #region UpdateActorsInventoryExternalDataCommand


        /// <summary>
        /// Unlike the other two updates, the inventory update returns Unit, so the caller gets no
        /// result object beyond the Response.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<Unit>> UpdateActorsInventoryExternalDataAsync(UpdateActorsInventoryExternalDataCommand command);

        #endregion
    }
}
