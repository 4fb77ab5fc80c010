/*
 * Adds a task-returning sale creation from an invoice to the inherited blocking contract,
 * returning a CreateSaleBasedOnInvoiceResult rather than a bare int or Unit.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;

namespace Qualara.PointOfSale.Web.ServiceClients;

public interface IPosInvoiceApiServiceAsyncClient : IPosInvoiceApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<CreateSaleBasedOnInvoiceResult>> CreateSaleBasedOnInvoiceAsync(CreateSaleBasedOnInvoiceCommand command);
}
