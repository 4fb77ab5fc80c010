/*
 * Request for the sale report model, optionally narrowed to a single organizational unit id.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using ApiContract = Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients;

// Returns a SaleReportModel.
public class GetSaleReportsModelRequest :
    IRequest,
    IPolymorphicModel
{
    public ApiContract.Optional<int> OrganizationalUnitId { get; set; }
}
