using Qualara.Core.Contract.Api;
using Qualara.Core.Validation.Guards.Validators;

namespace Qualara.Core.Validation.Guards
{
  /// <summary>
  /// Range and ExcludeZero are both optional; a Range that is present must be a valid range.
  /// </summary>
  public static class DecimalRangeFilterValidationExtensions
  {
    public static void Validate(this DecimalRangeFilter filter)
    {
      Verify.Ensure(filter, it => it.Range)
        .IsNoneOr()
        .IsValidRange();
    }
  }
}
