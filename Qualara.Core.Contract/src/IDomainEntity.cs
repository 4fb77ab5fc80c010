/*
 * Entity with a read-only int Id; Address and AddressType implement it.
 */
namespace Qualara.Core.Contract;

public interface IDomainEntity
{
    int Id { get; }
}
