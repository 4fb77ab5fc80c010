/*
 * Wraps values in Optional<T>, where a null Optional reference means no value was supplied and a
 * non-null one carries a Value, which may itself be null. The static Optional class builds the
 * wrapper from plain values, nullable structs, lists, sequences and strings. Some of its helpers
 * return null instead of a wrapper when the input is null or empty, so callers can tell absent
 * from present. Optional<T> also converts implicitly from T, so a plain value can be assigned
 * wherever an Optional<T> is expected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Extensions;

namespace Qualara.Core.Contract.Api;

public static class Optional
{
    /// <summary>
    /// Returns a new wrapper even when value is null, so the result reads as present with a null
    /// Value.
    /// </summary>
    public static Optional<T> New<T>(T value) =>
        new Optional<T>
        {
            Value = value
        };

    public static Optional<T> NewNullable<T>(T value) =>
        new Optional<T>
        {
            Value = value
        };

    /// <summary>
    /// Unlike New, turns a null reference into a null Optional (absent) and wraps any other value.
    /// </summary>
    public static Optional<T> CreateOrNull<T>(T value)
        where T : class
    {
        return value == null ? null : New(value);
    }

    /// <summary>
    /// Copies the arguments into a new List through ToList, so later changes to the array do not
    /// show in the wrapper; a null array makes ToList throw ArgumentNullException.
    /// </summary>
    public static Optional<IList<T>> NewList<T>(params T[] values) =>
        new Optional<IList<T>>
        {
            Value = values.ToList()
        };

    public static Optional<IList<T>> NewList<T>(IEnumerable<T> values) =>
        new Optional<IList<T>>
        {
            Value = values.ToList()
        };

    /// <summary>
    /// A nullable struct without a value becomes a null Optional; with a value it is unwrapped, so
    /// 5 as int? gives an Optional&lt;int&gt; whose Value is 5.
    /// </summary>
    public static Optional<T> ToOptional<T>(this T? nullable)
        where T : struct =>
        nullable == null
            ? null
            : new Optional<T>
            {
                Value = nullable.Value
            };

    public static Optional<T> ToOptional<T>(this T value) =>
        new Optional<T>
        {
            Value = value
        };

    /// <summary>
    /// Keeps the nullable type inside the wrapper, so Value can later be set to null while the
    /// wrapper stays present.
    /// </summary>
    public static Optional<T?> ToOptionalNullable<T>(this T value)
        where T : struct =>
        new Optional<T?>
        {
            Value = value
        };


    public static Optional<T> ToOptionalNullableRefType<T>(this T value)
        where T : class =>
        new Optional<T>
        {
            Value = value
        };

    /// <summary>
    /// Stores the given list itself as Value, so changes to that list show through the wrapper.
    /// </summary>
    public static Optional<IList<T>> ToOptionalIList<T>(this List<T> value) =>
        new Optional<IList<T>>
        {
            Value = value
        };

    /// <summary>
    /// Returns null both for a null sequence and for one with no elements, so an empty input counts
    /// as absent rather than as a present empty list.
    /// </summary>
    public static Optional<IList<T>> ToOptionalIfAny<T>(this IEnumerable<T> value)
    {
        if (value == null)
        {
            return null;
        }

        var list = value.ToIList();

        if (!list.Any())
        {
            return null;
        }

        return new Optional<IList<T>>
        {
            Value = list
        };
    }

    /// <summary>
    /// Strings that IsNullOrEmpty reports as null or empty become a null Optional; every other
    /// string is wrapped.
    /// </summary>
    public static Optional<string> ToOptionalIfNotEmpty(this string value)
    {
        return value.IsNullOrEmpty() ? null : new Optional<string> { Value = value };
    }

    public static Optional<string> ToOptionalNullableIfNotEmpty(this string value)
    {
        return value.IsNullOrEmpty() ? null : new Optional<string> { Value = value };
    }
}

public class Optional<T>
{
    [PublicModelProperty(IsOptional = false)]
    public T Value { get; set; }

    /// <summary>
    /// Calls perform with Value unchecked, so perform must accept a null Value whenever T allows
    /// one.
    /// </summary>
    public void Then(Action<T> perform)
    {
        perform(Value);
    }

    public override string ToString() => $"{nameof(Value)}={Value}";

    /// <summary>A plain value is sent as that value (a null literal stays a null Optional: not sent).</summary>
    public static implicit operator Optional<T>(T value) => new() { Value = value };
}
