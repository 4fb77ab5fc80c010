/*
 * Adds an entity-merger extension for resource types.
 */
using Qualara.Core.Contract;
using Qualara.Core.Contract.Api.Localization;
using System;

namespace Qualara.Core.Data
{
    public static class EntityMergerExtensions
    {
        public static void AddResourceComparer<TResource>(this IEntityMerger entityMerger)
            where TResource : ResourceBase<TResource>
        {
            // Registers a comparer for the resource type built from two key selectors: culture
            // name first, then owner id.
            entityMerger.AddComparer<TResource>(new Func<TResource, object>[] { i => i.CultureName, i => i.OwnerId });
        }
    }
}
