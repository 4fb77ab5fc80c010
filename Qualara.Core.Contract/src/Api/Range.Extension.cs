/*
 * Gives a non-generic entry point that builds a Range<T> with type inference, an inclusive
 * containment test for date ranges, and a range type that pairs its bounds with optional
 * comparison kinds.
 */
using System;
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Core.Contract.Api;

public static class Range
{
    public static Range<T> Create<T>(T from, T to) =>
        Range<T>.Create(from, to);

    /// <summary>
    /// Both ends count as inside: a date equal to From or To is covered.
    /// </summary>
    public static bool Covers(this Range<DateTimeOffset> range, DateTimeOffset date) =>
        date >= range.From && date <= range.To;
}

[PublicModel]
public class RangeWithComparisonKind<T>
{
    public RangeWithComparisonKind()
    {
    }

    public RangeWithComparisonKind(T from, T to)
    {
        From = from;
        To = to;
    }

    public T From { get; init; }

    public T To { get; init; }

    /// <summary>
    /// A null Optional means no comparison kind was supplied for that bound.
    /// </summary>
    public Optional<FromComparisonKind> FromComparisonKind { get; init; }

    public Optional<ToComparisonKind> ToComparisonKind { get; init; }
}
