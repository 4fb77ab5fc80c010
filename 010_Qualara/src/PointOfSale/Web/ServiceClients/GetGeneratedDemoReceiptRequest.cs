/*
 * Asks for a demo receipt rendered from the required template text, optionally showing field names
 * in place of values.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.PointOfSale.Web.ServiceClients;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class GetGeneratedDemoReceiptRequest : IRequest
    {
        public required string ReceiptTemplate { get; set; }

        public Optional<bool> RenderFieldNamesInsteadOfValues { get; set; }
    }
}
