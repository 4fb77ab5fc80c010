/*
 * Input shape for a workflow service that refers to products by id only, the related ones wrapped
 * in Optional.
 */
using System.Collections.Generic;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class CommunicationWorkflowServiceSource
    {
        public int ActionCodeId { get; set; }

        public int MainProductId { get; set; }

        public Qualara.Core.Contract.Api.Optional<IReadOnlyList<int>> RelatedProductIds { get; set; }

        public bool ShouldApplyForMainProduct { get; set; }
    }
}
