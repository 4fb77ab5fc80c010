/*
 * Holds a pair of From and To bounds of any type that can be set only at creation, with a factory
 * and a deconstructor, so a range can be split as var (from, to) = range.
 */
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Core.Contract.Api;

[PublicModel,
 PublicModel(ApiClient = ApiClient.Swift, Name = "QualaraRange`1")]
public class Range<T>
{
    public Range()
    {
    }

    public Range(T from, T to)
    {
        From = from;
        To = to;
    }

    public T From { get; init; }

    public T To { get; init; }

    public static Range<T> Create(T from, T to) =>
        new Range<T> { From = from, To = to };

    public void Deconstruct(out T from, out T to)
    {
        from = From;
        to = To;
    }
}
