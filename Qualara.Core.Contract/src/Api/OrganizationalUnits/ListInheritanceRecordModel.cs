/*
 * Pairs a list of items with an inheritance record kind and an organizational unit. The
 * constructor sets all three and stores the given list itself, not a copy.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Core.Contract.Api.OrganizationalUnits;

[PublicModel]
public class ListInheritanceRecordModel<T>
{
    public ListInheritanceRecordModel(List<T> items, InheritanceRecordKind inheritanceRecordKind, int organizationalUnitId)
    {
        Items = items;
        OrganizationalUnitId = organizationalUnitId;
        InheritanceRecordKind = inheritanceRecordKind;
    }

    public List<T> Items { get; }

    public InheritanceRecordKind InheritanceRecordKind { get; }

    public int OrganizationalUnitId { get; private set; }
}
