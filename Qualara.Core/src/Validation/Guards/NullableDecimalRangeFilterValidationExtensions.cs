/*
 * Checks a NullableDecimalRangeFilter in place, throwing a validation exception at the first
 * broken rule and returning nothing on success. FilterKind must be a defined enum value before the
 * switch runs. The Range kind accepts an optional range that must be valid when given, while
 * IsNull and IsNotNull reject any range.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Validation.Guards.Validators;
using ExhaustiveMatching;
using static Qualara.Core.Validation.Guards.Validators.OptionalValidatorEx;
using static Qualara.Core.Validation.Guards.Validators.RangeValidator;

namespace Qualara.Core.Validation.Guards
{
  public static class NullableDecimalRangeFilterValidationExtensions
  {
    public static void Validate(this NullableDecimalRangeFilter filter)
    {
      Verify.EnsureEnumValue(filter, it => it.FilterKind)
        .IsDefined();
      switch (filter.FilterKind)
      {
        case NullableRangeFilterKind.Range:
          Verify.Ensure(filter, it => it.Range)
            .IsNoneOr()
            .IsValidRange();
          // The Range kind needs Range, ExcludeZero or both; ExcludeZero alone passes, and both
          // null throws.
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
