/*
 * Declares Task-based lookups between user ids and debtor ids in both directions. Extending the
 * blocking interface obliges implementers to supply both forms.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Messaging;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using System.Threading.Tasks;

namespace Qualara.Actors.Web.ServiceClients
{
    public interface ISeldatixSyncedActorsApiServiceAsyncClient : ISeldatixSyncedActorsApiServiceClient
    {

        /// <summary>
        /// The single lookup returns an int payload, while the batch lookup returns a ResponseList
        /// of DebtorIdToUserId pairs.
        /// </summary>
        [MustUseReturnValue("Do nothing with response not allowed")]
        Task<Response<int>> GetDebtorIdByUserIdAsync(GetDebtorIdByUserIdRequest request);

        [MustUseReturnValue("Do nothing with response not allowed")]
        Task<ResponseList<DebtorIdToUserId>> GetUserIdsByDebtorsIdsAsync(GetUserIdsByDebtorsIdsRequest request);

    }
}
