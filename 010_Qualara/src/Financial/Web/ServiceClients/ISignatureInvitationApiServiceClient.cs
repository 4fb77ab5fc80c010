/*
 * Declares the synchronous contract for signature invitation operations: creating an invitation,
 * reading its details, its PDF, the available reports and the invitations of a sales order, and
 * submitting a signature. Each operation takes one command or request object and returns its
 * result wrapped in a Response, and every member is marked MustUseReturnValue.
 */
namespace Qualara.Financial.Web.ServiceClients;

using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;

/// <summary>
/// Service client interface for SignatureInvitation API operations
/// </summary>
public interface ISignatureInvitationApiServiceClient
{
    [MustUseReturnValue]
    Response<CreateSignatureInvitationResult> CreateSignatureInvitation(CreateSignatureInvitationCommand command);

    [MustUseReturnValue]
    Response<GetSignatureAvailableReportsResult> GetSignatureAvailableReports(GetSignatureAvailableReportsRequest request);

    [MustUseReturnValue]
    Response<SignatureInvitationDetailsResult> GetSignatureInvitationDetails(GetSignatureInvitationDetailsRequest request);

    [MustUseReturnValue]
    Response<GetSignatureInvitationPdfResult> GetSignatureInvitationPdf(GetSignatureInvitationPdfRequest request);

    [MustUseReturnValue]
    Response<GetSignatureInvitationsBySalesOrderResult> GetSignatureInvitationsBySalesOrder(GetSignatureInvitationsBySalesOrderRequest request);

    [MustUseReturnValue]
    Response<SubmitSignatureResult> SubmitSignature(SubmitSignatureCommand command);
}
