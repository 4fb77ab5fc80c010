using System;

namespace Qualara.Core.Contract.Extensions
{
    public static class EnumExtensions
    {
        /// <summary>
        /// Checks if bits in flag had been set
        /// </summary>
        /// <typeparam name="TEnum">Type of enumeration</typeparam>
        /// <param name="value">Enumeration value</param>
        /// <param name="flag">Flags set</param>
        /// <returns>True if all the bits had been set</returns>
        public static bool HasEnumFlag<TEnum>(this TEnum value, TEnum flag) where TEnum : Enum
        {
            // Every bit of flag must be set in value; a zero flag always returns true.
            return value.HasFlag(flag);
        }
    }
}
