/*
 * Batches manual payment edits: change models, create models and payment ids to delete, each
 * wrapped in Optional.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
namespace Qualara.PointOfSale.Web.ServiceClients;

public class PaymentsChangeSet
{
    public Optional<IReadOnlyList<ChangeManualPaymentModel>> ChangeModels { get; set; }
    public Optional<IReadOnlyList<CreateManualPaymentModel>> CreateModels { get; set; }
    public Optional<IReadOnlyList<int>> IdsToDelete { get; set; }
}   
