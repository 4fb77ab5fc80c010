/*
 * Validates and converts SelectedIds, whose Kind chooses between an include list and an exclude
 * list. Validate requires the list that matches Kind and then checks each list that is present.
 * ToFilter turns Kind into the matching IdsFilter variant.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Validation.Guards;
using Qualara.Core.Validation.Guards.Validators;
using ExhaustiveMatching;

namespace Qualara.Core.Models
{
    public static class SelectedIdsExtensions
    {
        public static void Validate(this SelectedIds selectedIds)
        {
            switch (selectedIds.Kind)
            {
                case SelectedIdsKind.Include:
                    selectedIds.Ensure(it => it.IncludeIds).IsSome();
                    break;
                case SelectedIdsKind.Exclude:
                    selectedIds.Ensure(it => it.ExcludeIds).IsSome();
                    break;
                default:
                    // Any Kind other than Include or Exclude throws through
                    // ExhaustiveMatch.Failed.
                    throw ExhaustiveMatch.Failed(selectedIds.Kind);
            }

            // IsNoneOr lets an absent list pass; a present list, including the one not chosen by
            // Kind, still goes through AreNotEmptyEntityIds and MaxCount100.
            selectedIds
                .Ensure(it => it.IncludeIds)
                .IsNoneOr()
                .AreNotEmptyEntityIds()
                .MaxCount100();

            selectedIds
                .Ensure(it => it.ExcludeIds)
                .IsNoneOr()
                .AreNotEmptyEntityIds()
                .MaxCount100();
        }

        public static IdsFilter ToFilter(this SelectedIds selectedIds)
        {
            // Reads Value of the list matching Kind and depends on that list being present, which
            // Validate enforces.
            return selectedIds.Kind switch
            {
                SelectedIdsKind.Include => new IdsFilter.IncludeIdsFilter(selectedIds.IncludeIds.Value),
                SelectedIdsKind.Exclude => new IdsFilter.ExcludeIdsFilter(selectedIds.ExcludeIds.Value),
                _ => throw ExhaustiveMatch.Failed(selectedIds.Kind)
            };
        }
    }
}
