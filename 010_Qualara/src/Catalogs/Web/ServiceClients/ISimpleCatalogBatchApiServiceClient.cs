using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Batching.CommandSequences;

namespace Qualara.Catalogs.Web.ServiceClients;

/// <summary>
/// Supplies <code>SimpleCatalog</code>-related API services for batches.
/// </summary>
public interface ISimpleCatalogBatchApiServiceClient
{
    /// <summary>
    /// Executes the specified batch command.
    /// </summary>
    /// <param name="command">
    /// A <code>BatchCommand</code> instance containing the details for the batch command.
    /// </param>
    [MustUseReturnValue]
    Response<IList<SequenceResult>> ExecuteBatch(BatchCommand command);
}
