/*
 * Records the usage kinds found for one entity id.
 */
namespace Qualara.Core.Contract.Api;

using global::System.Collections.Generic;
using global::System.Linq;
using Attributes;

[PublicModel]
public class EntityUsage<TUsageKind>
{
	public EntityUsage(int entityId, IList<TUsageKind> usageKinds)
	{
		UsageKinds = usageKinds;
		EntityId = entityId;
	}

	public IList<TUsageKind> UsageKinds { get; }
	public int EntityId { get; }
	/// <summary>
	/// A null list and an empty list both count as unused, since the null-conditional yields null
	/// and null == true is false.
	/// </summary>
	public bool IsUsed => UsageKinds?.Any() == true;
}
