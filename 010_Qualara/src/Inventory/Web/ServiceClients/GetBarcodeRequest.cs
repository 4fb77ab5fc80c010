/*
 * Lookup request for a single barcode given as a required string.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetBarcodeRequest : IRequest
{
    public required string Barcode { get; set; }
}
