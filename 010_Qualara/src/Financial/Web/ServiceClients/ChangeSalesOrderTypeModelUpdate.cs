/*
 * Updates the settings of a SalesOrderType. These include the display name, order and default
 * flag; the default report, customer, action code and task type; the allowed task types; discount
 * prevention; and click-and-collect support. No member is required.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients
{
    public class ChangeSalesOrderTypeModelUpdate : IModelUpdateContract<SalesOrderType>
    {
        /// <summary>
        /// AllowedTaskTypeIds and DefaultForOrganizationalUnits take IReadOnlyList&lt;int&gt;, so a
        /// receiver cannot add or remove ids through that interface.
        /// </summary>
        public Optional<IReadOnlyList<int>> AllowedTaskTypeIds { get; set; }

        public Optional<int?> DefaultActionCodeId { get; set; }

        public Optional<int?> DefaultCustomerId { get; set; }

        public Optional<IReadOnlyList<int>> DefaultForOrganizationalUnits { get; set; }

        public Optional<int?> DefaultReportId { get; set; }

        public Optional<int?> DefaultTaskTypeId { get; set; }

        public Optional<string> DisplayName { get; set; }

        public Optional<bool> IsDefault { get; set; }

        public Optional<bool> IsTaskTypeRequired { get; set; }

        public Optional<int> Order { get; set; }

        public Optional<bool> PreventAutomaticDiscounts { get; set; }
        public Optional<bool> PreventManualDiscounts { get; set; }

        public Optional<bool> SupportsClickAndCollect { get; set; }
    }
}
