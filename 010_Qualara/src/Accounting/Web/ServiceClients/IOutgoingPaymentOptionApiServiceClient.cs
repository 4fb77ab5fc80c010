/*
 * Declares paired sync and async client contracts for outgoing payment options, built like the
 * incoming payment option clients. It has 11 operations: create, update, delete, reorder,
 * validate, a system-name uniqueness check, a single and a bulk read, a read per organizational
 * unit with inheritance, and two inheritance commands. Since the async interface extends the sync
 * one, code holding the async type can call either form. Every member is marked
 * MustUseReturnValue.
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
    /// Unlike the incoming interface, this one has no shortcut uniqueness check. The only
    /// uniqueness query is on the system name.
    /// </summary>
    public interface IOutgoingPaymentOptionApiServiceClient
    {
        [MustUseReturnValue]
        Response<Unit> AddOutgoingPaymentOptionToInheritanceLevelsBelow(AddOutgoingPaymentOptionToInheritanceLevelsBelowCommand command);

        [MustUseReturnValue]
        Response<Unit> ChangeOutgoingPaymentOptionsOrder(ChangeOutgoingPaymentOptionsOrderCommand command);

        /// <summary>
        /// Validation returns the same PaymentOptionsValidationResult type as the incoming check,
        /// so shared handling code can consume both.
        /// </summary>
        [MustUseReturnValue]
        Response<PaymentOptionsValidationResult> CheckOutgoingPaymentOptionsValid(CheckOutgoingPaymentOptionsValidRequest request);

        /// <summary>
        /// The new option's id comes back as an int inside Response, not as a CreateResult.
        /// </summary>
        [MustUseReturnValue]
        Response<int> CreateOutgoingPaymentOption(CreateOutgoingPaymentOptionCommand command);

        [MustUseReturnValue]
        Response<Unit> DeleteOutgoingPaymentOption(DeleteOutgoingPaymentOptionCommand command);

        [MustUseReturnValue]
        Response<GetResult<OutgoingPaymentOption>> GetOutgoingPaymentOption(GetOutgoingPaymentOptionRequest request);

        /// <summary>
        /// The bulk read uses ResponseList with int-keyed results, unlike the GetResult wrapper on
        /// the single read above it.
        /// </summary>
        [MustUseReturnValue]
        ResponseList<KeyedResult<int, OutgoingPaymentOption>> GetOutgoingPaymentOptions(GetOutgoingPaymentOptionsRequest request);

        /// <summary>
        /// Options per organizational unit come wrapped in ListInheritanceRecordModel. The
        /// AddToInheritanceLevelsBelow and ResetListToParentLevel commands act on that same
        /// inheritance.
        /// </summary>
        [MustUseReturnValue]
        Response<GetResult<ListInheritanceRecordModel<OutgoingPaymentOption>>> GetOutgoingPaymentOptionsByOrganizationalUnit(GetOutgoingPaymentOptionsByOrganizationalUnitRequest request);

        [MustUseReturnValue]
        Response<bool> IsOutgoingPaymentOptionSystemNameUnique(IsOutgoingPaymentOptionSystemNameUniqueRequest request);

        [MustUseReturnValue]
        Response<Unit> ResetOutgoingPaymentOptionListToParentLevel(ResetOutgoingPaymentOptionListToParentLevelCommand command);

        [MustUseReturnValue]
        Response<Unit> UpdateOutgoingPaymentOption(UpdateOutgoingPaymentOptionCommand command);
    }

    /// <summary>
    /// Implementers provide 22 methods in all, the 11 inherited synchronous ones and the 11 Async
    /// versions declared here.
    /// </summary>
    public interface IOutgoingPaymentOptionApiServiceAsyncClient : IOutgoingPaymentOptionApiServiceClient
    {
        [MustUseReturnValue]
        Task<Response<Unit>> AddOutgoingPaymentOptionToInheritanceLevelsBelowAsync(AddOutgoingPaymentOptionToInheritanceLevelsBelowCommand command);

        [MustUseReturnValue]
        Task<Response<Unit>> ChangeOutgoingPaymentOptionsOrderAsync(ChangeOutgoingPaymentOptionsOrderCommand command);

        [MustUseReturnValue]
        Task<Response<PaymentOptionsValidationResult>> CheckOutgoingPaymentOptionsValidAsync(CheckOutgoingPaymentOptionsValidRequest request);

        [MustUseReturnValue]
        Task<Response<int>> CreateOutgoingPaymentOptionAsync(CreateOutgoingPaymentOptionCommand command);

        [MustUseReturnValue]
        Task<Response<Unit>> DeleteOutgoingPaymentOptionAsync(DeleteOutgoingPaymentOptionCommand command);

        [MustUseReturnValue]
        Task<Response<GetResult<OutgoingPaymentOption>>> GetOutgoingPaymentOptionAsync(GetOutgoingPaymentOptionRequest request);

        /// <summary>
        /// As in the synchronous form, the ResponseList wrapper is kept inside the Task.
        /// </summary>
        [MustUseReturnValue]
        Task<ResponseList<KeyedResult<int, OutgoingPaymentOption>>> GetOutgoingPaymentOptionsAsync(GetOutgoingPaymentOptionsRequest request);

        [MustUseReturnValue]
        Task<Response<GetResult<ListInheritanceRecordModel<OutgoingPaymentOption>>>> GetOutgoingPaymentOptionsByOrganizationalUnitAsync(GetOutgoingPaymentOptionsByOrganizationalUnitRequest request);

        [MustUseReturnValue]
        Task<Response<bool>> IsOutgoingPaymentOptionSystemNameUniqueAsync(IsOutgoingPaymentOptionSystemNameUniqueRequest request);

        [MustUseReturnValue]
        Task<Response<Unit>> ResetOutgoingPaymentOptionListToParentLevelAsync(ResetOutgoingPaymentOptionListToParentLevelCommand command);

        [MustUseReturnValue]
        Task<Response<Unit>> UpdateOutgoingPaymentOptionAsync(UpdateOutgoingPaymentOptionCommand command);
    }
}
