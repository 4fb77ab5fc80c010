/*
 * Holds the outcome of one command sequence: the primary command's response, a run status for its
 * dependent commands, and their responses in order. EnsureSuccess turns a failed response into an
 * exception. The extension reads the first sequence's primary response as a caller-chosen type.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;

namespace Qualara.Core.Contract.Api.Batching.CommandSequences;

[PublicModel]
public class SequenceResult
{
    public IResponse PrimaryCommandResponse { get; protected set; }
    public DependentCommandsRunStatus DependentCommandsRunStatus { get; protected set; }

    protected readonly List<IResponse> _dependentCommandResponses = [];
    public IReadOnlyList<IResponse> DependentCommandResponses => _dependentCommandResponses;

    /// <summary>
    /// Checks the primary response first, then the dependents by index, and throws on the first
    /// failure it meets, so any later failures go unreported.
    /// </summary>
    public void EnsureSuccess()
    {
        if(PrimaryCommandResponse.IsFailed)
            throw new InvalidOperationException($"{nameof(PrimaryCommandResponse)}  holds error value. Error: {PrimaryCommandResponse.Error}");

        for (var index = 0; index < DependentCommandResponses.Count; index++)
        {
            var dependentCommandResponse = DependentCommandResponses[index];
            if (dependentCommandResponse.IsFailed)
                throw new InvalidOperationException($"{nameof(dependentCommandResponse)} with index = {index}  holds error value. Error: {dependentCommandResponse.Error}");
        }
    }
}

public static class SequenceResultExtensions
{
    /// <summary>
    /// Yields default for an empty list; the explicit cast fails at run time if the stored response
    /// is not a TResponse.
    /// </summary>
    public static TResponse? GetFirstSequencePrimaryResponse<TResponse>(this IList<SequenceResult> result)
        => (TResponse?)result.FirstOrDefault()?.PrimaryCommandResponse;
}
