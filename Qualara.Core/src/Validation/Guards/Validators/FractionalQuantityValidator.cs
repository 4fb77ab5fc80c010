/*
 * Checks a decimal quantity against an AFractionalQuantity spec. Negatives and zero are rejected
 * unless the spec allows them, and the value must equal its own rounding by
 * CalculationUtil.RoundQuantity. AFractionalQuantity is a fluent builder whose flags start false
 * and are read through the internal IFractionalQuantitySpec interface.
 */
using Qualara.Core.Util.Calculation;

namespace Qualara.Core.Validation.Guards.Validators
{
  public static class FractionalQuantityValidator
  {
    public static IVerifiedValue<TTarget, decimal> Is<TTarget>(this IVerifiedValue<TTarget, decimal> verified, AFractionalQuantity aFractionalQuantity)
    {
      if (verified.SkipValidation)
        return verified;

      var spec = aFractionalQuantity as AFractionalQuantity.IFractionalQuantitySpec;

      // The negative check runs first, so -1.5 against GreaterThanZero fails with the less-than-0
      // message.
      if (verified.Value < decimal.Zero && !spec.IsNegativeAllowed)
        throw ValidationExceptions.Argument($"{verified.Name} should not be less than 0");

      if (verified.Value == decimal.Zero && !spec.IsZeroAllowed)
        throw ValidationExceptions.Argument($"{verified.Name} should not be 0");

      if (CalculationUtil.RoundQuantity(verified.Value) != verified.Value)
        throw ValidationExceptions.Argument($"{verified.Name} should have no more than {3} digits after decimal point");

      return verified;
    }
  }

  public class AFractionalQuantity : AFractionalQuantity.IFractionalQuantitySpec
  {
    private bool _isNegativeAllowed;
    private bool _isZeroAllowed;

    internal interface IFractionalQuantitySpec
    {
      bool IsNegativeAllowed { get; }
      bool IsZeroAllowed { get; }
    }

    bool AFractionalQuantity.IFractionalQuantitySpec.IsNegativeAllowed => _isNegativeAllowed;

    bool AFractionalQuantity.IFractionalQuantitySpec.IsZeroAllowed => _isZeroAllowed;

    /// <summary>
    /// GreaterThanZero and With both return a spec with no flags set, which rejects zero and
    /// negatives until ZeroAllowed or NegativeAllowed is called.
    /// </summary>
    public static AFractionalQuantity GreaterThanZero => new AFractionalQuantity();

    public static AFractionalQuantity With => new AFractionalQuantity();

    public static AFractionalQuantity WithAllRangeAllowed => new AFractionalQuantity()
      .ZeroAllowed()
      .NegativeAllowed();

    /// <summary>
    /// NotZero allows negatives but still rejects zero.
    /// </summary>
    public static AFractionalQuantity NotZero => new AFractionalQuantity().NegativeAllowed();

    public AFractionalQuantity ZeroAllowed()
    {
      _isZeroAllowed = true;

      return this;
    }

    public AFractionalQuantity NegativeAllowed()
    {
      _isNegativeAllowed = true;

      return this;
    }
  }
}
