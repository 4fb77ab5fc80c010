/*
 * Says whether the listed ids are the ones to include or the ones to exclude.
 */
namespace Qualara.Core.Contract.Api;

public enum SelectedIdsKind
{
    Include = 1,
    Exclude = 2,
}
