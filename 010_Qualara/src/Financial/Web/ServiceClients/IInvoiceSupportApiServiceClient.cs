/*
 * Declares a one-command client for setting an invoice's payment identifier, in a blocking form
 * and in an async form that extends it, so async implementers must supply both.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients;

public interface IInvoiceSupportApiServiceClient
{
    [MustUseReturnValue]
    Response<Unit> SetInvoicePaymentIdentifier( SetInvoicePaymentIdentifierCommand command );
}

public interface IInvoiceSupportApiServiceAsyncClient : IInvoiceSupportApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<Unit>> SetInvoicePaymentIdentifierAsync( SetInvoicePaymentIdentifierCommand command );
}
