/*
 * Checks that a verified value equals one of the public const fields of exactly type TValue
 * declared on the given type; static readonly fields are ignored. A type with no matching
 * constants makes every value fail, and values marked to skip validation pass unchanged.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Qualara.Core.Validation.Guards.Validators
{
  public static class ConstantsValidator
  {
    public static IVerifiedValue<TTarget, TValue> IsDefinedIn<TTarget, TValue>(this IVerifiedValue<TTarget, TValue> verified, Type typeWithConstants)
    {
      if (verified.SkipValidation)
        return verified;

      if (typeWithConstants.GetFields(BindingFlags.Public | BindingFlags.Static)
        .Where(fi => fi.IsLiteral && !fi.IsInitOnly && fi.FieldType == typeof(TValue))
        .Select(fi => (TValue)fi.GetRawConstantValue())
        .All(k => !EqualityComparer<TValue>.Default.Equals(k, verified.Value)))
        throw ValidationExceptions.Argument($"{verified.Name}: {verified.Value} is not defined in {typeWithConstants.Name}");

      return verified;
    }
  }
}
