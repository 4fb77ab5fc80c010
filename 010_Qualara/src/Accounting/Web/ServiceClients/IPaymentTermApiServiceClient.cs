/*
 * Defines the blocking payment term client contract: creation, deletion, single and list lookup,
 * identifier uniqueness checks and updates. Each member takes one command or request object and
 * returns a Response wrapper marked with MustUseReturnValue.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients
{
    public interface IPaymentTermApiServiceClient
    {
        [MustUseReturnValue]
        Response<int> CreatePaymentTerm(CreatePaymentTermCommand command);

        [MustUseReturnValue]
        Response<DeleteResultCode> DeletePaymentTerm(DeletePaymentTermCommand command);

        [MustUseReturnValue]
        Response<GetResult<PaymentTerm>> GetPaymentTerm(GetPaymentTermRequest request);

        /// <summary>
        /// Unlike the other members, this returns a ResponseList of int-keyed results rather than a
        /// Response.
        /// </summary>
        [MustUseReturnValue]
        ResponseList<KeyedResult<int, PaymentTerm>> GetPaymentTerms(GetPaymentTermsRequest request);

        [MustUseReturnValue]
        Response<bool> IsPaymentTermIdentifierUnique(IsPaymentTermIdentifierUniqueRequest request);

        [MustUseReturnValue]
        Response<Unit> UpdatePaymentTerm(UpdatePaymentTermCommand command);
    }
}
