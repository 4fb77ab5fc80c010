/*
 * Gets an entity's resource for a culture, adding one when none exists.
 */
using System.Globalization;
using System.Linq;

namespace Qualara.Core.Contract.Api.Localization;

public static class LocalizableBaseExtensions
{
    public static T GetOrCreateLocalized<T>(this LocalizableBase<T> entity)
        where T : ResourceBase<T>, new()
    {
        return GetOrCreateWith(entity.Resources, CultureId.Of(CultureInfo.CurrentUICulture));
    }

    public static T GetOrCreateLocalized<T>(this LocalizableBase<T> entity, string cultureName)
        where T : ResourceBase<T>, new()
    {
        return GetOrCreateWith(entity.Resources, CultureId.Of(cultureName));
    }
    
    /// <summary>
    /// Matches resources whose CultureName equals the two-letter id. On a miss, it creates a
    /// resource with only CultureName set and appends it, so the entity's collection changes and
    /// later calls find it. For example, the culture da-DK gives the id da.
    /// </summary>
    private static TResource GetOrCreateWith<TResource>(ResourceCollection<TResource> resources, string cultureId) where TResource : ResourceBase<TResource>, new()
    {
        var resource = resources.FirstOrDefault(it => it.CultureName == cultureId);
        if (resource == null)
        {
            resource = new TResource
            {
                CultureName = cultureId
            };
            resources.Add(resource);
        }

        return resource;
    }
}
