/*
 * List of per-culture resources whose lookups fall back from the requested culture to English and
 * then to the first item. The property lookup also falls back past null or empty values, and
 * Upsert either adds or updates the entry for one culture.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Qualara.Core.Contract.Api.Localization;

/// <summary>
/// Набор локализованных ресурсов для нескольких языков.
/// </summary>
public class ResourceCollection<TResource> : List<TResource> where TResource : ResourceBase<TResource>
{
    public TResource GetOrDefaultWith(string cultureId)
    {
        return FirstOrDefaultWith(cultureId)
               ?? FirstOrDefaultWith(CultureId.DefaultCultureId)
               ?? this.FirstOrDefault();
    }

    public string GetPropertyOrDefaultWith(string cultureId, Func<TResource, string> propertyGetter)
    {
        // Example: asked for da where the Danish Title is empty and the English Title is set, the
        // Danish check fails and the English value is returned.
        if (TryResolveProperty(FirstOrDefaultWith(cultureId), propertyGetter, out var value))
        {
            return value;
        }

        if (TryResolveProperty(FirstOrDefaultWith(CultureId.DefaultCultureId), propertyGetter, out value))
        {
            return value;
        }

        if (TryResolveProperty(this.FirstOrDefault(), propertyGetter, out value))
        {
            return value;
        }

        // Reached on an empty list, or when no checked resource has a non-empty value.
        return null;
    }

    private bool TryResolveProperty(TResource resource, Func<TResource, string> propertyGetter, out string property)
    {
        property = resource is null
            ? null
            : propertyGetter(resource);

        return !string.IsNullOrEmpty(property);
    }

    /// <summary>
    /// create receives the culture id and its result is appended; update runs only on an existing
    /// match.
    /// </summary>
    public TResource Upsert(string cultureId, Func<string, TResource> create, Action<TResource> update)
    {
        var resource = FirstOrDefaultWith(cultureId);
        if (resource == null)
        {
            resource = create(cultureId);
            Add(resource);
        }
        else
        {
            update(resource);
        }

        return resource;
    }

    private TResource FirstOrDefaultWith(string cultureId)
    {
        return this.FirstOrDefault(resource => resource.CultureName == cultureId);
    }
}
