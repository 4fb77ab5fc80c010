/*
 * Value key combining an entity id with an organizational unit id. It works in hash-based
 * collections because equality and the hash code both use the two ids.
 */
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Core.Contract.Api.OrganizationalUnits;

[PublicModel(ApiClient = ApiClient.TypeScript)]
public class OrganizationalUnitToEntityKey
{
    public int Id { get; set; }
    public int OrganizationalUnitId { get; set; }

    /// <summary>
    /// Required for JSON mapping
    /// </summary>
    public OrganizationalUnitToEntityKey()
    {
    }

    public OrganizationalUnitToEntityKey(int id, int organizationalUnitId)
    {
        Id = id;
        OrganizationalUnitId = organizationalUnitId;
    }

    public static OrganizationalUnitToEntityKey For(int id, int organizationalUnitId) =>
        new OrganizationalUnitToEntityKey(id, organizationalUnitId);

    protected bool Equals(OrganizationalUnitToEntityKey other)
    {
        return Id == other.Id && OrganizationalUnitId == other.OrganizationalUnitId;
    }

    public override bool Equals(object obj)
    {
        if (ReferenceEquals(null, obj)) return false;
        if (ReferenceEquals(this, obj)) return true;
        // Requires an exact type match, so a subclass with the same ids is not equal.
        if (obj.GetType() != this.GetType()) return false;
        return Equals((OrganizationalUnitToEntityKey)obj);
    }

    public override int GetHashCode()
    {
        unchecked
        {
            // For example, Id 2 and unit 5 give 2*397 = 794, and 794 XOR 5 = 799; overflow wraps
            // silently inside unchecked.
            return (Id * 397) ^ OrganizationalUnitId;
        }
    }

    public override string ToString() => $"[id: {Id}/OU: {OrganizationalUnitId}]";
}
