/*
 * Declares the blocking client contract for payment links. It generates a link for an invoice or a
 * sales order, reads a link's details, and reads a page of links, each call returning its result
 * inside a Response.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;

namespace Qualara.Financial.Web.ServiceClients
{
    public interface IPaymentLinkApiServiceClient
    {
        [MustUseReturnValue]
        Response<GenerateInvoicePaymentLinkResult> GenerateInvoicePaymentLink(GenerateInvoicePaymentLinkCommand command);

        [MustUseReturnValue]
        Response<GenerateSalesOrderPaymentLinkResult> GenerateSalesOrderPaymentLink(GenerateSalesOrderPaymentLinkCommand command);

        [MustUseReturnValue]
        Response<PaymentLinkDetailsResult> GetPaymentLinkDetails(GetPaymentLinkDetailsRequest request);

        [MustUseReturnValue]
        Response<PaymentLinksPageResult> GetPaymentLinksPage(GetPaymentLinksPageRequest request);
    }
}
