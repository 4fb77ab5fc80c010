/*
 * Creates a label draft with a required display name and an Optional Hidden flag; ModelUpdates
 * starts as an empty list of LabelDraft update contracts, and the result is int.
 */
using System.Collections.Generic;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class CreateLabelDraftCommand : Qualara.Core.Contract.Api.Batching.ICommandWithResult<int>
    {
        public required string DisplayName { get; set; }

        public Qualara.Core.Contract.Api.Optional<bool> Hidden { get; set; }

        public List<Qualara.Core.Contract.Api.Commands.IModelUpdateContract<LabelDraft>> ModelUpdates { get; set; }
            = new List<Qualara.Core.Contract.Api.Commands.IModelUpdateContract<LabelDraft>>();
    }
}
