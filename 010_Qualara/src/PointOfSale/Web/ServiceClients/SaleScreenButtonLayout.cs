/*
 * A grid of sale screen buttons, plus a flag for whether the numeric keyboard is shown.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;
using System.Diagnostics;
using System.Collections.Generic;

namespace Qualara.PointOfSale.Web.ServiceClients {
    [DebuggerDisplay("SaleScreenButtonLayout Id={Id}")]
    public class SaleScreenButtonLayout {
        public List<SaleScreenButton> Buttons { get; set; }
        public int Id { get; set; }
        public bool IsNumericKeyboardVisible { get; set; }

        /// <summary>
        /// Buttons starts empty rather than null, so buttons can be added straight after
        /// construction.
        /// </summary>
        public SaleScreenButtonLayout() {
            Buttons = new List<SaleScreenButton>();
        }
    }
}
