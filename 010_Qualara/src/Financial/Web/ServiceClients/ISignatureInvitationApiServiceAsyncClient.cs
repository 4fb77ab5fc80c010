/*
 * Adds Task-returning signature invitation calls on top of ISignatureInvitationApiServiceClient,
 * which it extends, so an implementer supplies that interface's members as well. The calls create
 * an invitation, read its details and its PDF, list the invitations for a sales order, get the
 * available reports and submit a signature.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Attributes;
using System.Threading.Tasks;

namespace Qualara.Financial.Web.ServiceClients
{
    public interface ISignatureInvitationApiServiceAsyncClient : ISignatureInvitationApiServiceClient
    {
        [MustUseReturnValue]
        Task<Response<GetSignatureAvailableReportsResult>> GetSignatureAvailableReportsAsync(GetSignatureAvailableReportsRequest request);

        /// <summary>
        /// Submitting a signature and creating an invitation take command objects, while the other
        /// four calls take request objects.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<SubmitSignatureResult>> SubmitSignatureAsync(SubmitSignatureCommand command);

        [MustUseReturnValue]
        Task<Response<CreateSignatureInvitationResult>> CreateSignatureInvitationAsync(CreateSignatureInvitationCommand command);

        [MustUseReturnValue]
        Task<Response<SignatureInvitationDetailsResult>> GetSignatureInvitationDetailsAsync(GetSignatureInvitationDetailsRequest request);

        /// <summary>
        /// The PDF comes back inside a GetSignatureInvitationPdfResult wrapped in Response, like
        /// every other call here.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<GetSignatureInvitationPdfResult>> GetSignatureInvitationPdfAsync(GetSignatureInvitationPdfRequest request);

        [MustUseReturnValue]
        Task<Response<GetSignatureInvitationsBySalesOrderResult>> GetSignatureInvitationsBySalesOrderAsync(GetSignatureInvitationsBySalesOrderRequest request);
    }
}
