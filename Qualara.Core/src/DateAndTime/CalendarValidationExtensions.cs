/*
 * Adds fluent guard checks for calendar numbers by forwarding to the generic IsInRange check with
 * the bounds from CalendarConstants.
 */
using Qualara.Core.Validation.Guards.Validators;

namespace Qualara.Core.DateAndTime
{
    public static class CalendarValidationExtensions
    {
        public static IVerifiedValue<TTarget, int> IsMonthNumber<TTarget>(this IVerifiedValue<TTarget, int> verified)
        {
            return verified.IsInRange(CalendarConstants.January, CalendarConstants.December);
        }

        public static IVerifiedValue<TTarget, int> IsDayNumberInMonth<TTarget>(this IVerifiedValue<TTarget, int> verified)
        {
            // Uses only the fixed day bounds and does not consider the length of the actual month.
            return verified.IsInRange(CalendarConstants.MinDay, CalendarConstants.MaxDay);
        }
    }
}
