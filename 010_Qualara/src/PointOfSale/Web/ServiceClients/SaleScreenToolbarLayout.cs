/*
 * A list of toolbar buttons with a visibility flag.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;
using System.Diagnostics;
using System.Collections.Generic;

namespace Qualara.PointOfSale.Web.ServiceClients {
    [DebuggerDisplay("SaleScreenToolbarLayout Id={Id}")]
    public class SaleScreenToolbarLayout {
        public List<SaleScreenToolbarButton> Buttons { get; set; }
        public int Id { get; set; }
        public bool IsVisible { get; set; }

        /// <summary>
        /// Buttons starts as an empty list so buttons can be added without a null check.
        /// </summary>
        public SaleScreenToolbarLayout() {
            Buttons = new List<SaleScreenToolbarButton>();
        }
    }
}
