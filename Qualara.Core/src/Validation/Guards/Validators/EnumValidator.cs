/*
 * Checks enum values held by verified values. IsDefined rejects values outside the enum, IsNotZero
 * rejects the zero value, and both throw an out-of-range validation exception and skip the check
 * when SkipValidation is set. The static IsDefined helper treats plain enums and Flags enums
 * differently.
 */
using System;
using System.Linq;

using Qualara.Core.Reflection;

namespace Qualara.Core.Validation.Guards.Validators
{
  public static class EnumValidator
  {
    public static VerifiedEnumValue<TTarget, TEnum> IsDefined<TTarget, TEnum>(this VerifiedEnumValue<TTarget, TEnum> verified) where TEnum : Enum
    {
      if (verified.SkipValidation)
        return verified;

      if (!IsDefined(verified.Value))
        throw ValidationExceptions.ArgumentOutOfRange(verified.Name, verified.Value, $"Enum {verified.Name} of type {typeof(TEnum).Name} is out of range ({verified.Value})");

      return verified;
    }

    public static VerifiedEnumValue<TTarget, TEnum> IsNotZero<TTarget, TEnum>(this VerifiedEnumValue<TTarget, TEnum> verified) where TEnum : Enum
    {
      if (verified.SkipValidation)
        return verified;

      var value = verified.Value;

      // default(TEnum) is the zero underlying value, so this throws even when the enum declares a
      // member equal to 0.
      if (value.Equals(default(TEnum)))
        throw ValidationExceptions.ArgumentOutOfRange(verified.Name, verified.Value, $"Enum {verified.Name} of type {typeof(TEnum).Name} zero value is not valid ({verified.Value})");

      return verified;
    }

    public static bool IsDefined<TEnum>(TEnum value) where TEnum : Enum
    {
      // .NET enum usage meant to be free of usage mistakes (for example combination of Flags enum and Enum.IsDefined method, check: https://stackoverflow.com/questions/8447/what-does-the-flags-enum-attribute-mean-in-c)
      // We check flags correctness manually

      var enumType = typeof(TEnum);

      if (!enumType.HasAttribute<FlagsAttribute>())
        return Enum.IsDefined(enumType, value);

      // Flags enums must have an int underlying type, since their members are combined as ints
      // below.
      if (Enum.GetUnderlyingType(enumType) != typeof(int))
        throw new NotSupportedException("For enums marked with Flags attribute only int underlying type is supported");

      var complexFlagsMask = 0;
      var enumValues = Enum.GetValues(enumType).Cast<int>().ToList();

      foreach (var enumValue in enumValues)
        complexFlagsMask |= enumValue;

      var valueAsInt = Convert.ToInt32(value);

      // Zero is valid only if the enum declares a 0 member. Any other value is valid when all its
      // bits lie in the OR of all members: with members 1, 2 and 4 the mask is 7, so 5 passes and
      // 8 fails.
      if (valueAsInt == 0)
      {
        if (!enumValues.Contains(valueAsInt))
          return false;
      }
      else if ((complexFlagsMask | valueAsInt) != complexFlagsMask)
      {
        return false;
      }

      return true;
    }
  }
}
