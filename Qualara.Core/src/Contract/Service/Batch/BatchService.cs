namespace Qualara.Core.Contract.Service.Batch
{
    using Qualara.Core.Contract.Api.Batching.CommandSequences;
    using Qualara.Core.Contract.Api.Response;
    using Qualara.Core.Contract.Batching;
    using Qualara.Core.Contract.Batching.CommandSequences;
    using Qualara.Core.Contract.Extensions;
    using Qualara.Core.Contract.Response;
    using global::System.Collections.Generic;

    /// <summary>
    /// Batch service.
    /// </summary>
    public class BatchService : IBatchService
    {
        private readonly ICommandSequenceRunner _commandSequenceRunner;

        /// <summary>
        /// Batch service constructor.
        /// </summary>
        /// <param name="commandSequenceRunner">Command sequence runner from IOC.</param>
        public BatchService(ICommandSequenceRunner commandSequenceRunner) => _commandSequenceRunner = commandSequenceRunner;

        /// <summary>
        /// Executes command server batch.
        /// </summary>
        /// <param name="command">Server batch command to execute.</param>
        /// <returns>Sequence results.</returns>
        public Response<IList<SequenceResult>> ExecuteBatch(ServerBatchCommand command)
        {
            // Results keep the order of the sequences, one entry per sequence.
            var results = new List<SequenceResult>();

            // Sequences run one after another on the shared runner. A failed sequence still yields
            // its own result and does not stop the loop. An exception that escapes Run ends the
            // whole batch.
            foreach (IServerCommandSequence sequence in command.CommandSequences)
            {
                ServerSequenceResult result = sequence.Run(_commandSequenceRunner);
                results.Add(result);
            }

            // The batch itself always succeeds. Failures are carried only inside each sequence
            // result.
            return Response.Success(results.AsIList());
        }
    }
}
