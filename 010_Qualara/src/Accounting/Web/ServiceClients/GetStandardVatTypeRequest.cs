/*
 * Request with a required Id and an Optional StandardVatTypeProperties value, which is not
 * required and so may stay unset.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Accounting.Web.ServiceClients;

public class GetStandardVatTypeRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
{
    public required int Id { get; set; }
    public Optional<StandardVatTypeProperties> PropertiesToLoad { get; set; }
}
