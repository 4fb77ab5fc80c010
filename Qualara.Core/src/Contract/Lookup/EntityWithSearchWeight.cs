/*
 * Pairs a domain entity with an integer weight used to rank lookup results.
 */
namespace Qualara.Core.Contract.Lookup
{
    public class EntityWithSearchWeight<TEntity> where TEntity : IDomainEntity
    {
        public TEntity Entity { get; set; }
        public int SearchWeight { get; set; }
    }
}
