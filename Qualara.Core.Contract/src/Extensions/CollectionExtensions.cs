using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response.Exceptions;
using Qualara.Core.Contract.Extensions.Polyfills;

namespace Qualara.Core.Contract.Extensions;

public static class CollectionExtensions
{
    public static bool IsNullOrEmpty([NotNullWhen(false)] this string str) =>
        string.IsNullOrEmpty(str);

    /// <summary>
    /// Null counts as empty, so after a false result the compiler treats the sequence as non-null.
    /// </summary>
    public static bool IsNullOrEmpty<T>([NotNullWhen(false)] this IEnumerable<T>? enumerable) =>
        enumerable == null || enumerable.IsEmpty();

    public static bool IsEmpty<T>(this IEnumerable<T> enumerable) =>
        // Linq's Any() will do an attempt to convert to list or collection
        // so no need to do it here
        !enumerable.Any();

    /// <summary>
    /// Overload for lists reads Count directly instead of starting an enumerator.
    /// </summary>
    public static bool IsEmpty<T>(this IList<T> list) =>
        list.Count == 0;

    public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> range)
    {
        foreach (var item in range)
        {
            collection.Add(item);
        }
    }

    /// <summary>
    /// A missing key yields default(TValue), which for value types cannot be told apart from a
    /// stored default.
    /// </summary>
    public static TValue? GetOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key) =>
        dictionary.TryGetValue(key, out var val) ? val : default;


    /// <summary>
    /// Adds new element to <see cref="ConcurrentDictionary{TKey,TValue}"/>
    /// </summary>
    /// <typeparam name="TKey"></typeparam>
    /// <typeparam name="TValue"></typeparam>
    /// <param name="dictionary"></param>
    /// <param name="key">Key of new element</param>
    /// <param name="value">Value of new element</param>
    /// <exception cref="ArgumentException">Gets thrown in case when an item with the same key is already added in the dictionary and operation can't be completed</exception>
    public static void Add<TKey, TValue>(this ConcurrentDictionary<TKey, TValue> dictionary, TKey key, TValue value)
    {
        // TryAdd returns false when the key is already present; turning that into an exception
        // mirrors Dictionary.Add.
        if (!dictionary.TryAdd(key, value))
        {
            throw new ArgumentException($"An item with the same key [{key}] has already been added.");
        }
    }

    /// <summary>
    /// Removes element in the <see cref="ConcurrentDictionary{TKey,TValue}"/>
    /// </summary>
    /// <typeparam name="TKey"></typeparam>
    /// <typeparam name="TValue"></typeparam>
    /// <param name="dictionary">Dictioanry from which an element should be removed</param>
    /// <param name="key">A key of an element to be removed</param>
    /// <returns>True if element is removed from the dictionary, false if element with this key doesn't exist, or key can't be removed due to some other reason</returns>
    public static bool Remove<TKey, TValue>(this ConcurrentDictionary<TKey, TValue> dictionary, TKey key) =>
        dictionary.TryRemove(key, out _);

    /// <summary>
    /// This method doesn't allocate memory for conversion. List is already IList so it can be safety converted without loosing performance
    /// </summary>
    public static IList<T> AsIList<T>(this List<T> list) =>
        list;

    /// <summary>
    /// This method will be copied to a new list, so it should be used carefully in situations where a lot of memory allocations are expeceted
    /// Copying of a collection allocates memory on the heap, but here it's done to match <see cref="IList{T}"/> interface
    /// </summary>
    public static IList<T> ToIList<T>(this IEnumerable<T> list) =>
        list.ToList().AsIList();

    /// <summary>
    /// Split list on chunks using buffering to prevent creation of a new duplicate list</summary>
    public static IEnumerable<List<T>> Split<T>(this IEnumerable<T> sequence, int size)
    {
        // Each yielded chunk is a new list, so callers may keep chunks after moving on without
        // later items being written into them.
        var returnList = new List<T>(size);

        // Iterate a sequence.
        foreach (T x in sequence)
        {
            // Add element into a chunk.
            returnList.Add(x);

            // If chunk is big enough
            if (returnList.Count == size)
            {
                // Return it
                yield return returnList;

                // And start new.
                returnList = new List<T>(size);
            }
        }

        // Return a chunk after all, if needed.
        if (returnList.Count > 0)
        {
            // The last chunk may be shorter, e.g. 5 items with size 2 give chunks of 2, 2 and 1;
            // an empty sequence yields no chunks.
            yield return returnList;
        }
    }

    public static IReadOnlyList<T> ToReadOnlyList<T>(this IEnumerable<T> source) =>
        source.ToList();

    /// <summary>
    /// A null source is treated as empty and the action is never called.
    /// </summary>
    public static void Each<T>(this IEnumerable<T>? source, Action<T> process)
    {
        if (source is null)
        {
            return;
        }

        foreach (var element in source)
        {
            process(element);
        }
    }

    /// <summary>
    /// Compares elements of collections ignoring order and duplicates.
    /// </summary>
    /// <param name="first">The first collection to compare.</param>
    /// <param name="second">The second collection to compare.</param>
    /// <param name="equalityComparer">The equality comparer to use. If null, then the default equality comparer for the type <see cref="T"/>.</param>
    /// <returns>true if two collections have the same distinct elements; otherwise, false.</returns>
    /// <remarks>
    /// Attention:
    /// This method may not be intuitive, phrased differently:
    /// This method ignores duplicated elements in BOTH input sequences.
    /// Test result for second.EqualsIgnoreOrderAndDuplicates(first):
    /// [1, 2, 3] equals [1, 2, 3, 3] -> true
    /// </remarks>
    public static bool EqualsIgnoreOrderAndDuplicates<T>(this IEnumerable<T> first, IEnumerable<T> second, IEqualityComparer<T>? equalityComparer = null)
    {
        if (equalityComparer == null)
        {
            equalityComparer = EqualityComparer<T>.Default;
        }

        // Both inputs are reduced to sets with the same comparer, which is what drops duplicates
        // and order.
        var firstSet = new HashSet<T>(first, equalityComparer);
        var secondSet = new HashSet<T>(second, equalityComparer);
        return firstSet.SetEquals(secondSet);
    }

    public static int IndexOf<T>(this IList<T> source, Predicate<T> predicate)
    {
        for (var i = 0; i < source.Count; i++)
        {
            if (predicate(source[i]))
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// Stores the new list under the key before returning it, so the caller's additions appear in
    /// the dictionary.
    /// </summary>
    public static IList<TValue> GetOrCreateList<TKey, TValue>(
        this IDictionary<TKey, IList<TValue>> dictionary,
        TKey listKey,
        Func<IList<TValue>>? createList = null)
    {
        if (!dictionary.TryGetValue(listKey, out var list))
        {
            // Falls back to a List when no factory is given or the factory returns null.
            list = createList?.Invoke() ?? new List<TValue>();
            dictionary[listKey] = list;
        }

        return list;
    }

    public static TValue GetOrCreate<TKey, TValue>(
        this IDictionary<TKey, TValue> dictionary,
        TKey key,
        Func<TValue> createValue)
    {
        if (!dictionary.TryGetValue(key, out var value))
        {
            value = createValue();
            dictionary[key] = value;
        }

        return value;
    }

    public static TValue GetOrCreateDefault<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key)
        where TValue : new() => dictionary.GetOrCreate(key, () => new TValue());


    /// <summary>
    /// Returns the removed elements so the caller can still use them.
    /// </summary>
    public static IList<T> RemoveAll<T>(this ICollection<T> collection, Predicate<T> predicate)
    {
        if (collection == null)
        {
            throw new ArgumentNullException(nameof(collection));
        }

        // Matches are copied first, because removing while enumerating the collection would
        // invalidate the enumerator.
        var elementsToRemove = collection.Where(child => predicate(child)).ToList();

        elementsToRemove.ForEach(t => collection.Remove(t));

        return elementsToRemove;
    }

    /// <summary>
    /// The first element for each key wins and later duplicates are skipped, where ToDictionary
    /// would throw.
    /// </summary>
    public static Dictionary<TKey, TSource> ToDictionaryDistinct<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector)
    {
        Dictionary<TKey, TSource> dictionary = new Dictionary<TKey, TSource>();
        foreach (var element in source)
        {
            var key = keySelector(element);
            if (!dictionary.ContainsKey(key))
                dictionary.Add(key, element);
        }

        return dictionary;
    }

    public static Dictionary<TKey, TValue> ToDictionaryDistinct<TSource, TKey, TValue>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector, Func<TSource, TValue> valueSelector)
    {
        Dictionary<TKey, TValue> dictionary = new Dictionary<TKey, TValue>();
        foreach (var element in source)
        {
            var key = keySelector(element);
            // The value selector runs only for the first element of each key.
            if (!dictionary.ContainsKey(key))
            {
                var value = valueSelector(element);
                dictionary.Add(key, value);
            }
        }

        return dictionary;
    }

    public static async Task<Dictionary<TKey, TSource>> ToDictionaryAsync<TSource, TKey>(this Task<List<TSource>> source, Func<TSource, TKey> keySelector) =>
        (await source).ToDictionary(keySelector);

    public static async Task<Dictionary<TKey, TValue>> ToDictionaryAsync<TSource, TKey, TValue>(this Task<List<TSource>> source, Func<TSource, TKey> keySelector, Func<TSource, TValue> valueSelector) =>
        (await source).ToDictionary(keySelector, valueSelector);

    public static Dictionary<TNewKey, TNewSource> ToDictionaryDistinct<TKey, TSource, TNewKey, TNewSource>(this IDictionary<TKey, TSource> dict, Func<KeyValuePair<TKey, TSource>, TNewKey> keySelector, Func<KeyValuePair<TKey, TSource>, TNewSource> valueSelector, IEqualityComparer<TNewKey>? comparer = null)
    {
        // Keys are compared with the given comparer, so keys that differ only under that comparer
        // count as duplicates.
        var dictionary = comparer == null ? new Dictionary<TNewKey, TNewSource>() : new Dictionary<TNewKey, TNewSource>(comparer);

        foreach (var element in dict)
        {
            var key = keySelector(element);
            if (!dictionary.ContainsKey(key))
            {
                var value = valueSelector(element);
                dictionary.Add(key, value);
            }
        }

        return dictionary;
    }

    /// <param name="list">List to check.</param>
    /// <typeparam name="T">The type of elements in the list.</typeparam>
    /// <returns>True if the <paramref name="list"/> is null or has zero count.</returns>
    public static bool IsNullOrEmpty<T>([NotNullWhen(false)] this IList<T>? list) =>
        list == null || list.Count == 0;


    public static TValue? GetOrDefault<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key) =>
        dictionary.GetOrDefault(key, default);

    public static TValue? GetOrDefault<TKey, TValue>(this ConcurrentDictionary<TKey, TValue> dictionary, TKey key) =>
        dictionary.GetOrDefault(key, default);

    public static TValue? GetOrDefault<TKey, TValue>(this ReadOnlyDictionary<TKey, TValue> dictionary, TKey key) =>
        dictionary.GetOrDefault(key, default);

    /// <summary>
    /// With a non-null default the result is known to be non-null.
    /// </summary>
    [return: NotNullIfNotNull("defaultValue")]
    public static TValue? GetOrDefault<TKey, TValue>(this IReadOnlyDictionary<TKey, TValue> dictionary, TKey key, TValue? defaultValue = default) =>
        dictionary.TryGetValue(key, out var val) ? val : defaultValue;

    public static string AsJoinedString<T>(this IEnumerable<T> source, Func<T, string>? selector = null, string separator = ",")
    {
        // A null element throws here when no selector is given.
        selector ??= t => t.ToString();
        var queryArray = source.Select(selector).ToArray();
        return string.Join(separator, queryArray);
    }

    public static void IterateInPages<T>(this ICollection<T> enumerable, Action<List<T>> pageAction, int pageSize = 2000)
    {
        // Rounds the page count up, e.g. 4500 items with page size 2000 give 2, remainder 500, so
        // 3 pages.
        var pageCount = Math.DivRem(enumerable.Count, pageSize, out var remainder);
        if (remainder > 0)
        {
            pageCount++;
        }

        for (var i = 0; i < pageCount; i++)
        {
            // Skip restarts from the beginning for every page, so the cost grows with the page
            // index.
            var page = enumerable.Skip(i * pageSize).Take(pageSize).ToList();
            pageAction(page);
        }
    }

    /// <summary>
    /// Descendants are emitted before the top-level elements they came from; a null child list
    /// counts as empty.
    /// </summary>
    public static IEnumerable<T> Flatten<T>(this IEnumerable<T> e, Func<T, IEnumerable<T>?> f) =>
        e.SelectMany(c => f(c)?.Flatten(f) ?? Array.Empty<T>()).Concat(e);

    public static List<TOut> ToList<TIn, TOut>(this IEnumerable<TIn> enumerable, Func<TIn, TOut> selector) =>
        enumerable.Select(selector).ToList();

    public static List<TOut> ToDistinctList<TIn, TOut>(this IEnumerable<TIn> enumerable, Func<TIn, TOut> selector) =>
        enumerable.Select(selector).Distinct().ToList();

    public static IList<TValue> SelectNotNullValues<TValue>(this IEnumerable<TValue?> values) where TValue : struct =>
        values.Where(v => v != null).Select(it => it!.Value).ToList();

    public static T FirstByIdOrThrow<T>(this ICollection<T> collection, int id)
        where T : IDomainEntity
    {
        var entity = collection.FirstOrDefault(it => it.Id == id);
        if (entity == null)
        {
            throw new EntityNotExistsException(id, typeof(T));
        }

        return entity;
    }

    public static T FirstByIdOrThrow<T>(this IReadOnlyCollection<T> collection, int id)
        where T : IDomainEntity
    {
        var entity = collection.FirstOrDefault(it => it.Id == id);
        if (entity == null)
        {
            throw new EntityNotExistsException(id, typeof(T));
        }

        return entity;
    }

    public static T FirstByIdOrThrow<T>(this List<T> list, int id)
        where T : IDomainEntity => ((IReadOnlyCollection<T>)list).FirstByIdOrThrow<T>(id);

    /// <summary>
    /// The message holds the text "TValue", not the name of the actual type.
    /// </summary>
    public static TValue GetOrThrow<TKey, TValue>(this IReadOnlyDictionary<TKey, TValue> dictionary, TKey key) =>
        dictionary.ContainsKey(key) ? dictionary[key] : throw new InvalidOperationException($"{nameof(TValue)} with key = {key} does not exist");

    /// <summary>
    /// Adds a secondary sort key to an existing ordering.
    /// </summary>
    public static IOrderedEnumerable<TModel> SortBy<TModel, TOrderBy>(this IOrderedEnumerable<TModel> query, Func<TModel, TOrderBy> sortBy, SortDirection sortDirection) =>
        sortDirection == SortDirection.Ascending ? query.ThenBy(sortBy) : query.ThenByDescending(sortBy);
}
