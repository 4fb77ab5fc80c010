/*
 * Wraps an optional id selection with a flag to also include null or empty values.
 */
namespace Qualara.Core.Contract.Api;

using Attributes;

[PublicModel]
public class NullableSelectedIds
{
	public Optional<SelectedIds> SelectedIds { get; init; }
	public bool IncludeNullOrEmpty { get; init; }
}
