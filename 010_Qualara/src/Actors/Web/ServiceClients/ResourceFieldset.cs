/*
 * Describes a resource fieldset by name, description and owning actor. null! only hides nullable
 * warnings, so these stay null until set.
 */
using System.Diagnostics;

namespace Qualara.Actors.Web.ServiceClients;

[DebuggerDisplay("ResourceFieldset Id={Id}")]
public class ResourceFieldset
{
	public string Description { get; set; } = null!;

	public int Id { get; set; }

	public string Name { get; set; } = null!;

	public Actor Owner { get; set; } = null!;
}
