/*
 * Declares the blocking invoice-to-sale creation, which returns a CreateSaleBasedOnInvoiceResult
 * wrapped in a Response and is marked MustUseReturnValue.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;

namespace Qualara.PointOfSale.Web.ServiceClients;

public interface IPosInvoiceApiServiceClient
{
    [MustUseReturnValue]
    Response<CreateSaleBasedOnInvoiceResult> CreateSaleBasedOnInvoice(CreateSaleBasedOnInvoiceCommand command);
}
