/*
 * Pairs the footer toolbar layout with the icons toolbar layout. Either one may be null.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients {
    public class SaleScreenToolbarLayoutsModel {
        public SaleScreenToolbarLayout FooterLayout { get; set; }
        public SaleScreenToolbarLayout IconsLayout { get; set; }
    }
}
