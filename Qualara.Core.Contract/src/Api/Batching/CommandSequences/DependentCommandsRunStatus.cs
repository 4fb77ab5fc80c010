/*
 * Says whether a sequence's dependent commands ran or were skipped because the primary command
 * failed.
 */
namespace Qualara.Core.Contract.Api.Batching.CommandSequences;

public enum DependentCommandsRunStatus
{
    Run = 0,
    NotRunBecausePrimaryFailed = 1,
}
