/*
 * Provides typed calls to the financial signature-invitation endpoints. These cover creating an
 * invitation, submitting a signature, and reading the available reports, invitation details, an
 * invitation PDF and the invitations of a sales order. Each operation has an async form that
 * returns the sender's task unawaited. It also has a blocking form that posts the same payload to
 * the same route, logs any exception as a warning and rethrows it. Both forms use the sender and
 * log from the WebClient base. Every route starts with "financial" and "signatureInvitation",
 * submitSignature included.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.WebClient;
using Qualara.Core.Contract.Logging;
using System.Threading.Tasks;

namespace Qualara.Financial.Web.ServiceClients
{
    internal class SignatureInvitationApiServiceClient : WebClient<ISignatureInvitationApiServiceAsyncClient>,
        ISignatureInvitationApiServiceAsyncClient, ISignatureInvitationApiServiceClient
    {
        /// <summary>
        /// Forwards the configuration, typed log and sender to the base, which holds the
        /// _httpSender and _log fields the methods use.
        /// </summary>
        public SignatureInvitationApiServiceClient(WebClientConfiguration config, ILog<SignatureInvitationApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// The object is its own async service, since it implements the interface the base is typed
        /// on.
        /// </summary>
        public override ISignatureInvitationApiServiceAsyncClient Service => this;

        /// <summary>
        /// Returns a dedicated CreateSignatureInvitationResult rather than the shared CreateResult
        /// the other clients use for creation.
        /// </summary>
        public Task<Response<CreateSignatureInvitationResult>> CreateSignatureInvitationAsync(CreateSignatureInvitationCommand command)
        {
            var ret = _httpSender.PostAsync<Response<CreateSignatureInvitationResult>>(command, "financial", "signatureInvitation",
                "createSignatureInvitation");
            ret.ConfigureAwait(false);
            return ret;
        }

        public Response<CreateSignatureInvitationResult> CreateSignatureInvitation(CreateSignatureInvitationCommand command)
        {
            try
            {
                return _httpSender.Post<Response<CreateSignatureInvitationResult>>(command, "financial", "signatureInvitation",
                    "createSignatureInvitation");
            }
            catch (System.Exception ex)
            {
                // The whole exception text goes to the warning log, then throw; rethrows it
                // unchanged for the caller to handle.
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// This read is sent as POST with the request as the body, like every call here. Failures
        /// in this async form are not logged by this class.
        /// </summary>
        public Task<Response<GetSignatureAvailableReportsResult>> GetSignatureAvailableReportsAsync(GetSignatureAvailableReportsRequest request)
        {
            var ret = _httpSender.PostAsync<Response<GetSignatureAvailableReportsResult>>(request, "financial", "signatureInvitation",
                "getSignatureAvailableReports");
            ret.ConfigureAwait(false);
            return ret;
        }

        public Response<GetSignatureAvailableReportsResult> GetSignatureAvailableReports(GetSignatureAvailableReportsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetSignatureAvailableReportsResult>>(request, "financial", "signatureInvitation",
                    "getSignatureAvailableReports");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<SignatureInvitationDetailsResult>> GetSignatureInvitationDetailsAsync(GetSignatureInvitationDetailsRequest request)
        {
            var ret = _httpSender.PostAsync<Response<SignatureInvitationDetailsResult>>(request, "financial", "signatureInvitation",
                "getSignatureInvitationDetails");
            ret.ConfigureAwait(false);
            return ret;
        }

        public Response<SignatureInvitationDetailsResult> GetSignatureInvitationDetails(GetSignatureInvitationDetailsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<SignatureInvitationDetailsResult>>(request, "financial", "signatureInvitation",
                    "getSignatureInvitationDetails");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The PDF comes back inside GetSignatureInvitationPdfResult within the response, and this
        /// client does not touch its content.
        /// </summary>
        public Task<Response<GetSignatureInvitationPdfResult>> GetSignatureInvitationPdfAsync(GetSignatureInvitationPdfRequest request)
        {
            var ret = _httpSender.PostAsync<Response<GetSignatureInvitationPdfResult>>(request, "financial", "signatureInvitation",
                "getSignatureInvitationPdf");
            ret.ConfigureAwait(false);
            return ret;
        }

        public Response<GetSignatureInvitationPdfResult> GetSignatureInvitationPdf(GetSignatureInvitationPdfRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetSignatureInvitationPdfResult>>(request, "financial", "signatureInvitation",
                    "getSignatureInvitationPdf");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Looks up the invitations for a sales order on the signatureInvitation route, not on a
        /// sales-order route.
        /// </summary>
        public Task<Response<GetSignatureInvitationsBySalesOrderResult>> GetSignatureInvitationsBySalesOrderAsync(GetSignatureInvitationsBySalesOrderRequest request)
        {
            var ret = _httpSender.PostAsync<Response<GetSignatureInvitationsBySalesOrderResult>>(request, "financial", "signatureInvitation",
                "getSignatureInvitationsBySalesOrder");
            ret.ConfigureAwait(false);
            return ret;
        }

        public Response<GetSignatureInvitationsBySalesOrderResult> GetSignatureInvitationsBySalesOrder(GetSignatureInvitationsBySalesOrderRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetSignatureInvitationsBySalesOrderResult>>(request, "financial", "signatureInvitation",
                    "getSignatureInvitationsBySalesOrder");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Submitting a signature stays under the signatureInvitation resource, with
        /// submitSignature as the operation name.
        /// </summary>
        public Task<Response<SubmitSignatureResult>> SubmitSignatureAsync(SubmitSignatureCommand command)
        {
            var ret = _httpSender.PostAsync<Response<SubmitSignatureResult>>(command, "financial", "signatureInvitation",
                "submitSignature");
            ret.ConfigureAwait(false);
            return ret;
        }

        public Response<SubmitSignatureResult> SubmitSignature(SubmitSignatureCommand command)
        {
            try
            {
                // Keep these strings equal to those in the async form, or the two entry points for
                // submitting would diverge.
                return _httpSender.Post<Response<SubmitSignatureResult>>(command, "financial", "signatureInvitation",
                    "submitSignature");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
