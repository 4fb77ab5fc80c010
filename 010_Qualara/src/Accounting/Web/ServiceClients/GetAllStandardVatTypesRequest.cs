/*
 * Request for all standard VAT types, with an optional selection of properties to load.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients;

public class GetAllStandardVatTypesRequest : IRequest
{
    public Optional<StandardVatTypeProperties> PropertiesToLoad { get; set; }
}
