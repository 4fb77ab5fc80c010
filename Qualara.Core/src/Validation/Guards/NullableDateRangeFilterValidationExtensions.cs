using Qualara.Core.Contract.Api;
using Qualara.Core.Validation.Guards.Validators;
using ExhaustiveMatching;

namespace Qualara.Core.Validation.Guards
{
  /// <summary>
  /// Checks filters over nullable dates: the Range kind needs a valid range, the presence-only
  /// kinds must not carry one.
  /// </summary>
  public static class NullableDateRangeFilterValidationExtensions
  {
    public static void Validate(this NullableDateRangeFilter filter)
    {
      Verify.EnsureEnumValue(filter, it => it.FilterKind)
        .IsDefined();
      switch (filter.FilterKind)
      {
        case NullableRangeFilterKind.Range:
          Verify.Ensure(filter, it => it.Range)
            .IsSomeAnd()
            .IsValidRange();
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
