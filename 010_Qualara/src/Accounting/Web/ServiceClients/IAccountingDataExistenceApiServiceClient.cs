/*
 * Synchronous check for an actor's accounting data that returns a ResponseList of
 * AccountingDataExistenceResult; the async interface extends it.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Accounting.Web.ServiceClients
{
    public partial interface IAccountingDataExistenceApiServiceClient
    {
        [MustUseReturnValue]
        ResponseList<AccountingDataExistenceResult> CheckActorAccountingDataExistence(
            CheckActorAccountingDataExistenceRequest request);
    }
}
