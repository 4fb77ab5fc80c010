/*
 * Links one ActionCode to a manufacturer actor and a customer actor, holding both the ActionCode
 * object and its ActionCodeId.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Financial.Web.ServiceClients
{
    [DebuggerDisplay(@"ActionCodeManufacturerCustomerSettings Id={Id}")]
    public class ActionCodeManufacturerCustomerSettings
    {
        /// <summary>
        /// With ActionCode.ManufacturerCustomerSettings this forms a two-way reference between the
        /// types.
        /// </summary>
        public ActionCode ActionCode { get; set; }
        public int ActionCodeId { get; set; }

        public int CustomerActorId { get; set; }

        public int Id { get; set; }

        public int ManufacturerActorId { get; set; }
    }
}
