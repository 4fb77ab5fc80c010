/*
 * Names a field and its kind for search conditions to target.
 */
namespace Qualara.Core.Contract.Api.Search;

public class FieldDescriptor
{
    public required string Name { get; set; }
    public required FieldKind Kind { get; set; }
}
