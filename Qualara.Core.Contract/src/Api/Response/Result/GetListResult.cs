/*
 * A page of entities with a MoreAvailable flag. EntityName is the element type's name, Empty uses
 * the shared empty array with MoreAvailable false, and Deconstruct allows tuple-style unpacking.
 */
namespace Qualara.Core.Contract.Api.Response.Result;

using global::System.Collections.Generic;
using Attributes;

[PublicModel]
public class GetListResult<TEntity>
{
    public IReadOnlyList<TEntity> Entities { get; init; }
    public bool MoreAvailable { get; init; }

    public string EntityName => typeof(TEntity).Name;

    public static GetListResult<TEntity> Empty() => new GetListResult<TEntity>
        { Entities = global::System.Array.Empty<TEntity>() };

    public void Deconstruct(out IReadOnlyList<TEntity> entities, out bool moreAvailable)
    {
        entities = Entities;
        moreAvailable = MoreAvailable;
    }
}
