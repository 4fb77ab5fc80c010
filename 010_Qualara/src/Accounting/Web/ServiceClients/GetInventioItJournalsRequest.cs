/*
 * Request pairing a required SmartAlias string with a required InventioItSmartApiMethodReference,
 * and both must be set at construction.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class GetInventioItJournalsRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
{
    public required string SmartAlias { get; set; }
    public required InventioItSmartApiMethodReference SmartApiMethod { get; set; }
}
