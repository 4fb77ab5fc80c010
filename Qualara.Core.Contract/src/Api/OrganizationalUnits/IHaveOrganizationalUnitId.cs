/*
 * Marks a type that refers to one organizational unit by its id.
 */
namespace Qualara.Core.Contract.Api.OrganizationalUnits;

public interface IHaveOrganizationalUnitId
{
    int OrganizationalUnitId { get; }
}
