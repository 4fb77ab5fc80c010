/*
 * Declares paired synchronous and asynchronous client contracts for incoming payment options. The
 * operations cover creating, updating, deleting, reordering and validating options, checking name
 * and shortcut uniqueness, and reading options per organizational unit with inheritance. Because
 * the async interface extends the sync one, anything typed as the async client also exposes every
 * synchronous member. Each async method mirrors a sync method with the same parameter type, and
 * its return type is wrapped in Task.
 */
#region USING_DIRECTIVES

using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.OrganizationalUnits;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
#endregion

namespace Qualara.Accounting.Web.ServiceClients
{
    /// <summary>
    /// All 12 members are marked MustUseReturnValue and return either a Response or a ResponseList.
    /// None of them returns void.
    /// </summary>
    public interface IIncomingPaymentOptionApiServiceClient
    {
        [MustUseReturnValue]
        Response<Unit> AddIncomingPaymentOptionToInheritanceLevelsBelow(AddIncomingPaymentOptionToInheritanceLevelsBelowCommand command);

        [MustUseReturnValue]
        Response<Unit> ChangeIncomingPaymentOptionsOrder(ChangeIncomingPaymentOptionsOrderCommand command);

        [MustUseReturnValue]
        Response<PaymentOptionsValidationResult> CheckIncomingPaymentOptionsValid(CheckIncomingPaymentOptionsValidRequest request);

        /// <summary>
        /// Creation returns the new option's id as a plain int inside Response rather than as a
        /// CreateResult.
        /// </summary>
        [MustUseReturnValue]
        Response<int> CreateIncomingPaymentOption(CreateIncomingPaymentOptionCommand command);

        [MustUseReturnValue]
        Response<Unit> DeleteIncomingPaymentOption(DeleteIncomingPaymentOptionCommand command);

        [MustUseReturnValue]
        Response<GetResult<IncomingPaymentOption>> GetIncomingPaymentOption(GetIncomingPaymentOptionRequest request);

        /// <summary>
        /// The bulk read returns a ResponseList of int-keyed results instead of
        /// Response&lt;IList&lt;...&gt;&gt;, so its result is handled through a different wrapper
        /// type from the single GetIncomingPaymentOption read.
        /// </summary>
        [MustUseReturnValue]
        ResponseList<KeyedResult<int, IncomingPaymentOption>> GetIncomingPaymentOptions(GetIncomingPaymentOptionsRequest request);

        /// <summary>
        /// Results per organizational unit are wrapped in ListInheritanceRecordModel. This pairs
        /// with the AddToInheritanceLevelsBelow and ResetListToParentLevel commands, which act on
        /// that same inheritance.
        /// </summary>
        [MustUseReturnValue]
        Response<GetResult<ListInheritanceRecordModel<IncomingPaymentOption>>> GetIncomingPaymentOptionsByOrganizationalUnit(GetIncomingPaymentOptionsByOrganizationalUnitRequest request);

        /// <summary>
        /// The shortcut uniqueness check exists only for incoming options; the outgoing client has
        /// no counterpart. Both uniqueness checks return Response&lt;bool&gt;, not GetResult.
        /// </summary>
        [MustUseReturnValue]
        Response<bool> IsIncomingPaymentOptionShortcutUnique(IsIncomingPaymentOptionShortcutUniqueRequest request);

        [MustUseReturnValue]
        Response<bool> IsIncomingPaymentOptionSystemNameUnique(IsIncomingPaymentOptionSystemNameUniqueRequest request);

        [MustUseReturnValue]
        Response<Unit> ResetIncomingPaymentOptionListToParentLevel(ResetIncomingPaymentOptionListToParentLevelCommand command);

        [MustUseReturnValue]
        Response<Unit> UpdateIncomingPaymentOption(UpdateIncomingPaymentOptionCommand command);
    }

    /// <summary>
    /// Implementers must supply all 24 methods, the 12 inherited synchronous ones plus the 12 Async
    /// ones declared here.
    /// </summary>
    public interface IIncomingPaymentOptionApiServiceAsyncClient : IIncomingPaymentOptionApiServiceClient
    {
        [MustUseReturnValue]
        Task<Response<Unit>> AddIncomingPaymentOptionToInheritanceLevelsBelowAsync(AddIncomingPaymentOptionToInheritanceLevelsBelowCommand command);

        [MustUseReturnValue]
        Task<Response<Unit>> ChangeIncomingPaymentOptionsOrderAsync(ChangeIncomingPaymentOptionsOrderCommand command);

        [MustUseReturnValue]
        Task<Response<PaymentOptionsValidationResult>> CheckIncomingPaymentOptionsValidAsync(CheckIncomingPaymentOptionsValidRequest request);

        [MustUseReturnValue]
        Task<Response<int>> CreateIncomingPaymentOptionAsync(CreateIncomingPaymentOptionCommand command);

        [MustUseReturnValue]
        Task<Response<Unit>> DeleteIncomingPaymentOptionAsync(DeleteIncomingPaymentOptionCommand command);

        [MustUseReturnValue]
        Task<Response<GetResult<IncomingPaymentOption>>> GetIncomingPaymentOptionAsync(GetIncomingPaymentOptionRequest request);

        /// <summary>
        /// The async bulk read keeps the ResponseList wrapper inside the Task, matching its
        /// synchronous twin.
        /// </summary>
        [MustUseReturnValue]
        Task<ResponseList<KeyedResult<int, IncomingPaymentOption>>> GetIncomingPaymentOptionsAsync(GetIncomingPaymentOptionsRequest request);

        [MustUseReturnValue]
        Task<Response<GetResult<ListInheritanceRecordModel<IncomingPaymentOption>>>> GetIncomingPaymentOptionsByOrganizationalUnitAsync(GetIncomingPaymentOptionsByOrganizationalUnitRequest request);

        [MustUseReturnValue]
        Task<Response<bool>> IsIncomingPaymentOptionShortcutUniqueAsync(IsIncomingPaymentOptionShortcutUniqueRequest request);

        [MustUseReturnValue]
        Task<Response<bool>> IsIncomingPaymentOptionSystemNameUniqueAsync(IsIncomingPaymentOptionSystemNameUniqueRequest request);

        [MustUseReturnValue]
        Task<Response<Unit>> ResetIncomingPaymentOptionListToParentLevelAsync(ResetIncomingPaymentOptionListToParentLevelCommand command);

        [MustUseReturnValue]
        Task<Response<Unit>> UpdateIncomingPaymentOptionAsync(UpdateIncomingPaymentOptionCommand command);
    }
}
