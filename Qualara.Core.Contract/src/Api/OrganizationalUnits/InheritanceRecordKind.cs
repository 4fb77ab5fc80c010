/*
 * Says whether a record defines its own value or inherits one.
 */
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Core.Contract.Api.OrganizationalUnits;

[PublicModel]
public enum InheritanceRecordKind
{
    DefinesValue = 1,
    InheritsValue = 2
}
