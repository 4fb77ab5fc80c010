/*
 * Synchronous account client: each method takes one command or request object and returns a
 * Response-wrapped result, except GetAccounts, which returns a ResponseList. Because the interface
 * is partial, other declarations can add members to it.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Accounting.Web.ServiceClients
{
    public partial interface IAccountApiServiceClient
    {
        /// <summary>
        /// Delete returns a DeleteAccountResult rather than the DeleteResultCode used by the
        /// attachment and group deletes.
        /// </summary>
        [MustUseReturnValue]
        Response<DeleteAccountResult> DeleteAccount(
            DeleteAccountCommand command);

        [MustUseReturnValue]
        Response<GetResult<IAccount>> GetAccount(
            GetAccountRequest request);

        [MustUseReturnValue]
        ResponseList<KeyedResult<int, IAccount>> GetAccounts(
            GetAccountsRequest request);

        [MustUseReturnValue]
        Response<GetResult<EntityUsage<AccountUsageKind>>> GetAccountUsage(
            GetAccountUsageRequest request);

        /// <summary>
        /// GetAllAccounts yields an IList, while LookupAccounts below yields a concrete List, both
        /// of IAccount.
        /// </summary>
        [MustUseReturnValue]
        Response<IList<IAccount>> GetAllAccounts(
            GetAllAccountsRequest request);

        /// <summary>
        /// The existence check returns EntityExistenceCheckResult, not a bool like the account
        /// number uniqueness check.
        /// </summary>
        [MustUseReturnValue]
        Response<EntityExistenceCheckResult> IsAccountExists(
            IsAccountExistsRequest request);

        [MustUseReturnValue]
        Response<bool> IsAccountNumberUnique(
            IsAccountNumberUniqueRequest request);

        [MustUseReturnValue]
        Response<List<IAccount>> LookupAccounts(
            LookupAccountsRequest request);

        [MustUseReturnValue]
        Response<MoveToAccountKindResult> MoveToAccountKind(
            MoveToAccountKindCommand command);

        [MustUseReturnValue]
        Response<UpdateAccountNumberResult> UpdateAccountNumber(
            UpdateAccountNumberCommand command);
    }
}
