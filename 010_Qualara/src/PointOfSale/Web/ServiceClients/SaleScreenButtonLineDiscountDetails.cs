/*
 * The optional line discount type used by a line-discount button.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients {
    public class SaleScreenButtonLineDiscountDetails {
        public LineDiscountType? LineDiscountType { get; set; }
    }
}
