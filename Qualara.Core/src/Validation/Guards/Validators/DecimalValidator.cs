/*
 * Adds decimal rules to verified values. Each convenience method builds an ADecimal spec and
 * passes it to Is, which calls Matches. Matches checks every limit that is set, collects all
 * failure messages, and throws one validation exception naming the value if any check failed.
 * Every public rule returns the verified value for chaining, and all of them except Matches return
 * at once when SkipValidation is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Qualara.Core.Validation.Guards.Validators
{
  public static class DecimalValidator
  {
    public static IVerifiedValue<TTarget, decimal> IsMin<TTarget>(this IVerifiedValue<TTarget, decimal> verified, decimal minimum)
    {
      if (verified.SkipValidation)
        return verified;

      verified.Is(ADecimal.Which.IsMin(minimum));

      return verified;
    }

    /// <summary>
    /// The int maximum converts implicitly to decimal, so this overload behaves like the decimal
    /// one.
    /// </summary>
    public static IVerifiedValue<TTarget, decimal> IsMax<TTarget>(this IVerifiedValue<TTarget, decimal> verified, int maximum)
    {
      if (verified.SkipValidation)
        return verified;

      verified.Is(ADecimal.Which.IsMax(maximum));

      return verified;
    }

    public static IVerifiedValue<TTarget, decimal> IsMax<TTarget>(this IVerifiedValue<TTarget, decimal> verified, decimal maximum)
    {
      if (verified.SkipValidation)
        return verified;

      verified.Is(ADecimal.Which.IsMax(maximum));

      return verified;
    }

    public static IVerifiedValue<TTarget, decimal> WithMaxTwoFractionalDigits<TTarget>(this IVerifiedValue<TTarget, decimal> verified)
    {
      if (verified.SkipValidation)
        return verified;

      verified.Is(ADecimal.Which.WithMaxTwoFractionalDigits());

      return verified;
    }

    public static IVerifiedValue<TTarget, decimal> IsInRange<TTarget>(this IVerifiedValue<TTarget, decimal> verified, decimal minimum, decimal maximum)
    {
      if (verified.SkipValidation)
        return verified;

      verified.Is(ADecimal.Which.
        IsMin(minimum)
        .IsMax(maximum));

      return verified;
    }

    public static IVerifiedValue<TTarget, decimal> Is<TTarget>(this IVerifiedValue<TTarget, decimal> verified, ADecimal anInt)
    {
      if (verified.SkipValidation)
        return verified;

      var result = verified.Matches(anInt);

      if (result.HasErrors)
        throw ValidationExceptions.Argument(result.ToErrorMessage());

      return verified;
    }

    /// <summary>
    /// Does not look at SkipValidation, so a direct call always checks; on success it returns a
    /// result with an empty error list.
    /// </summary>
    public static VerificationResult Matches<TTarget>(this IVerifiedValue<TTarget, decimal> verified, ADecimal aDecimal)
    {
      var spec = aDecimal as ADecimal.IDecimalSpec;

      var errors = new List<string>();

      // Both limits are inclusive: with Max 100, a value of 100 passes and 100.01 fails.
      if (spec.Max.HasValue && verified.Value > spec.Max)
        errors.Add($"Maximum allowed value: {spec.Max}");

      if (spec.Min.HasValue && verified.Value < spec.Min)
        errors.Add($"Minimum allowed value: {spec.Min}");

      // Reads the decimal's scale from the flags word of decimal.GetBits. The scale counts stored
      // digits after the point, trailing zeros included, so with a limit of 2, 1.5 and 1.50 pass
      // but 1.500 fails.
      if (spec.MaxFractionalDigitsQuantity.HasValue && BitConverter.GetBytes(decimal.GetBits(verified.Value)[3])[2] > spec.MaxFractionalDigitsQuantity)
        errors.Add($"Maximum fractional digits quantity: {spec.MaxFractionalDigitsQuantity.Value}");

      if (errors.Any())
        throw ValidationExceptions.Argument($"{verified.Name} : {string.Join(", ", errors)}");

      return new VerificationResult(verified.Name, errors);
    }
  }
}
