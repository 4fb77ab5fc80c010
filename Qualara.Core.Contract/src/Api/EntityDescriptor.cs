/*
 * Pairs an entity id with a display value; ToString joins them with a slash, so 5 and "Main" give
 * "5/Main".
 */
namespace Qualara.Core.Contract.Api;

using Attributes;

[PublicModel]
public class EntityDescriptor : IDomainEntity
{
	public EntityDescriptor() { }

	public EntityDescriptor(int id, string displayValue)
	{
		Id = id;
		DisplayValue = displayValue;
	}

	public int Id { get; set; }
	public string DisplayValue { get; set; }

	public override string ToString()
	{
		return $"{Id}/{DisplayValue}";
	}
}
