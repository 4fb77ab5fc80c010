/*
 * Validates lists of ids that define an ordering of items. The generic check requires a non-null,
 * non-empty list with no repeated id. The int overload runs that generic check first and then also
 * rejects negative ids.
 */
using System.Collections.Generic;
using System.Linq;
using Qualara.Core.Validation.Guards;
using Qualara.Core.Validation.Guards.Validators;

namespace Qualara.Core.Guards
{
    public static class OrderGuard
    {
        public static void CheckOrderedIds(IReadOnlyList<int> orderedIds)
        {
            CheckOrderedIds<int>(orderedIds);

            Verify.That(orderedIds, nameof(orderedIds))
                .Satisfies(x =>
                {
                    // null have no negatives
                    if (x is null)
                    {
                        return true;
                    }

                    return !x.Any(item => item < 0);
                }, "Field contain negative ids");
        }

        public static void CheckOrderedIds<TId>(IReadOnlyList<TId> orderedIds)
            where TId : struct
        {
            Verify.That(orderedIds, nameof(orderedIds))
                .Satisfies(x => x is not null && x.Any(), "Field is null or empty")
                .Satisfies(x => !AnyDuplicates(x), "Some of Ids  of items to order enlisted more then once");
        }

        /// <summary>
        /// Groups equal ids and reports a duplicate when any group has more than one member; for
        /// example, [3, 5, 3] gives group 3 with a count of 2, so the result is true.
        /// </summary>
        private static bool AnyDuplicates<TId>(IReadOnlyList<TId> ids)
            where TId : struct =>
            ids.GroupBy(x => x).Any(x => x.Count() > 1);
    }
}
