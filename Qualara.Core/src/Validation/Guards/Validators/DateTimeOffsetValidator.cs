/*
 * Rejects MinValue for DateTimeOffset and DateTime values. Each method first honours
 * SkipValidation and returns the same verified value so calls can be chained.
 */
using System;

namespace Qualara.Core.Validation.Guards.Validators
{
  public static class DateTimeOffsetValidator
  {
    public static IVerifiedValue<TTarget, DateTimeOffset> IsNotEmpty<TTarget>(this IVerifiedValue<TTarget, DateTimeOffset> verified)
    {
      if (verified.SkipValidation)
        return verified;

      // DateTimeOffset equality compares UTC instants, so any value at the same instant as
      // MinValue throws, whatever its offset.
      if (verified.Value == DateTimeOffset.MinValue)
        throw ValidationExceptions.Argument($"\"{verified.Name}\" must not be equal to DateTimeOffset.MinValue");

      return verified;
    }

    /// <summary>
    /// In the nullable overloads a null value passes, because a lifted comparison of null with
    /// MinValue is false; only an actual MinValue throws.
    /// </summary>
    public static IVerifiedValue<TTarget, DateTimeOffset?> IsNotMin<TTarget>(this IVerifiedValue<TTarget, DateTimeOffset?> verified)
    {
      if (verified.SkipValidation)
        return verified;

      if (verified.Value == DateTimeOffset.MinValue)
        throw ValidationExceptions.Argument($"\"{verified.Name}\" must not be equal to DateTimeOffset.MinValue");

      return verified;
    }

    public static IVerifiedValue<TTarget, DateTime> IsNotEmpty<TTarget>(this IVerifiedValue<TTarget, DateTime> verified)
    {
      if (verified.SkipValidation)
        return verified;

      // DateTime equality compares ticks and ignores Kind, so MinValue throws whatever its Kind.
      if (verified.Value == DateTime.MinValue)
        throw ValidationExceptions.Argument($"\"{verified.Name}\" must not be equal to DateTime.MinValue");

      return verified;
    }

    public static IVerifiedValue<TTarget, DateTime?> IsNotMin<TTarget>(this IVerifiedValue<TTarget, DateTime?> verified)
    {
      if (verified.SkipValidation)
        return verified;

      if (verified.Value == DateTime.MinValue)
        throw ValidationExceptions.Argument($"\"{verified.Name}\" must not be equal to DateTime.MinValue");

      return verified;
    }
  }
}
