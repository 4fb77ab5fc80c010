/*
 * Splits a free-text search pattern into sub-patterns on spaces and commas and applies a
 * caller-supplied filter once per sub-pattern, chaining each filter onto the same query. The
 * number of sub-patterns is held to MaxSubPatterns, either by truncating or by throwing, depending
 * on the behaviour chosen.
 */
using System;
using System.Linq;

namespace Qualara.Core.Contract.Api.Search;

using global::System.Collections.Generic;
using ExhaustiveMatching;

public static class SearchFilter
{
    public static readonly int MaxSubPatterns = 10;

    public static IQueryable<T> Apply<T>(Optional<string> searchPattern, IQueryable<T> source, Func<IQueryable<T>, string, IQueryable<T>> func) where T : class
    {
        // When the Optional itself is null the source comes back unfiltered; otherwise its Value
        // is applied.
        return searchPattern is not null ? Apply(searchPattern.Value, source, func) : source;
    }

    public static IQueryable<T> Apply<T>(string searchPattern, IQueryable<T> source, Func<IQueryable<T>, string, IQueryable<T>> func) where T : class
    {
        var subSearchPatterns = SplitToSubPatterns(
            searchPattern,
            SubPatternsBehaviour.TakeUpToLimit,
            SubPatternSplitCharacter.Space | SubPatternSplitCharacter.Comma);

        // Aggregate chains func over the parts, so "red, car" gives func(func(source, "red"),
        // "car"). A blank pattern yields no parts and returns the source unchanged.
        return !subSearchPatterns.Any() ? source : subSearchPatterns.Aggregate(source, func);
    }

    public static List<string> SplitToFullTextSubPatterns(string source, SubPatternsBehaviour behaviour)
    {
        if (string.IsNullOrWhiteSpace(source))
            return [];
        // Double quotes are removed before splitting, so "\"red car\"" yields "red" and "car"
        // rather than one quoted phrase.
        return SplitToSubPatterns(
            source.Replace("\"", ""),
            behaviour,
            SubPatternSplitCharacter.Space | SubPatternSplitCharacter.Comma);
    }

    public static List<string> SplitToSubPatterns(
        string source,
        SubPatternsBehaviour behaviour,
        SubPatternSplitCharacter splitCharacters = SubPatternSplitCharacter.Space | SubPatternSplitCharacter.Comma)
    {
        if (string.IsNullOrWhiteSpace(source))
            return [];

        var splitters = new List<char>();

        if (splitCharacters.HasFlag(SubPatternSplitCharacter.Comma))
            splitters.Add(',');
        if (splitCharacters.HasFlag(SubPatternSplitCharacter.Space))
            splitters.Add(' ');

        // Runs of separators leave no empty entries, so "a,, b" gives "a" and "b".
        var parts = source.Split(splitters.ToArray(), StringSplitOptions.RemoveEmptyEntries).ToList();

        switch (behaviour)
        {
            // Keeps only the first MaxSubPatterns parts, so twelve words keep the first ten.
            case SubPatternsBehaviour.TakeUpToLimit:
                parts = parts.Take(MaxSubPatterns).ToList();
                goto case SubPatternsBehaviour.TakeAll; // cannot exceed, no need for the checks below
            // This guarded case must come before the plain EnsureLimitNotReached case; swapped,
            // over-long lists would be returned without throwing.
            case SubPatternsBehaviour.EnsureLimitNotReached when parts.Count > MaxSubPatterns:
                throw new InvalidOperationException($"Search pattern is too complex. Max allowed subparts:{MaxSubPatterns}");
            case SubPatternsBehaviour.EnsureLimitNotReached:
            case SubPatternsBehaviour.TakeAll:
                return parts;
            default:
                throw ExhaustiveMatch.Failed(behaviour);
        }
    }
}
