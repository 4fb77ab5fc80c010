/*
 * Base for commands that act on one existing entity chosen by EntityId. Validate only checks that
 * EntityId passes IsEntityId.
 */
using Qualara.Core.Contract.Batching;
using Qualara.Core.Validation.Guards;
using Qualara.Core.Validation.Guards.Validators;

namespace Qualara.Core.Contract.Commands
{
    public abstract class CommandWithEntityId<TService, TResult> : Command<TService, TResult>, IEntityReferenceCommand
    {
        /// <summary>
        /// It has a public setter, unlike the init-only properties in sibling commands, so it can
        /// be assigned after construction.
        /// </summary>
        public int EntityId { get; set; }

        public override void Validate()
        {
            Verify.Ensure(this, it => it.EntityId).IsEntityId();
        }
    }
}
