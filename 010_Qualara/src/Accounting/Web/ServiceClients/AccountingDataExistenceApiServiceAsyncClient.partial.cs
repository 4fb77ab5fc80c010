/*
 * Awaitable check for an actor's accounting data; it returns a ResponseList of
 * AccountingDataExistenceResult directly instead of a Response wrapped around a list.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using System.Threading.Tasks;

namespace Qualara.Accounting.Web.ServiceClients
{
    public partial interface IAccountingDataExistenceApiServiceAsyncClient : IAccountingDataExistenceApiServiceClient
    {
        [MustUseReturnValue]
        Task<ResponseList<AccountingDataExistenceResult>> CheckActorAccountingDataExistenceAsync(CheckActorAccountingDataExistenceRequest request);
    }
}
