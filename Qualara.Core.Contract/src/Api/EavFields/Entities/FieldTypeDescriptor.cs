/*
 * Positional record describing one field type; Kind defaults to null.
 */
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Core.Contract.Api.EavFields.Entities;

[PublicModel]
public record FieldTypeDescriptor(
    string SystemName, 
    string DisplayName, 
    EavFieldKind? Kind = null);
