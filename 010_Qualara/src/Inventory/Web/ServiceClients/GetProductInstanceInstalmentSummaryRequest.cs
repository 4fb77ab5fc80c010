using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// The unit is optional and scopes which sales are counted.
    /// </summary>
    public class GetProductInstanceInstalmentSummaryRequest: IRequest
    {
        /// <summary>
        /// ID of organization unit in which sales should be determined.
        /// </summary>
        public Optional<int> OrganizationUnitId { get; set; }
        /// <summary>
        /// ID of product instance.
        /// </summary>
        public required int ProductInstanceId { get; set; }
    }
}
