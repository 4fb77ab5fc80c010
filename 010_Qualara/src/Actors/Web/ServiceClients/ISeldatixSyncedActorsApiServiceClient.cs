/*
 * Declares blocking id-mapping lookups: one debtor id for a user id, and a list of
 * DebtorIdToUserId items for many debtor ids.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Messaging;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

#nullable enable

namespace Qualara.Actors.Web.ServiceClients
{
    public interface ISeldatixSyncedActorsApiServiceClient
    {

        [MustUseReturnValue("Do nothing with response not allowed")]
        Response<int> GetDebtorIdByUserId(GetDebtorIdByUserIdRequest request);

        /// <summary>
        /// The batch result uses ResponseList rather than a Response wrapping a collection.
        /// </summary>
        [MustUseReturnValue("Do nothing with response not allowed")]
        ResponseList<DebtorIdToUserId> GetUserIdsByDebtorsIds(GetUserIdsByDebtorsIdsRequest request);

    }
}
