/*
 * Checks a NullableIntegerRangeFilter in place, with the same rules as the decimal filter,
 * throwing a validation exception at the first broken rule. FilterKind must be a defined enum
 * value before the switch. The Range kind accepts an optional range that must be valid when given,
 * while IsNull and IsNotNull reject any range.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Validation.Guards.Validators;
using ExhaustiveMatching;
using static Qualara.Core.Validation.Guards.Validators.OptionalValidatorEx;
using static Qualara.Core.Validation.Guards.Validators.RangeValidator;

namespace Qualara.Core.Validation.Guards
{
  public static class NullableIntegerRangeFilterValidationExtensions
  {
    public static void Validate(this NullableIntegerRangeFilter filter)
    {
      Verify.EnsureEnumValue(filter, it => it.FilterKind)
        .IsDefined();
      switch (filter.FilterKind)
      {
        case NullableRangeFilterKind.Range:
          Verify.Ensure(filter, it => it.Range)
            .IsNoneOr()
            .IsValidRange();
          // A filter with ExcludeZero set and no Range passes; a filter with neither set throws.
          if (filter.Range == null && filter.ExcludeZero == null)
            throw ValidationExceptions.Argument(nameof(filter), "Range or ExcludeZero is expected");
          break;
        case NullableRangeFilterKind.IsNull:
        case NullableRangeFilterKind.IsNotNull:
          Verify.Ensure(filter, it => it.Range)
            .IsNone();
          break;
        default:
          throw ExhaustiveMatch.Failed(filter.FilterKind);
      }
    }
  }
}
