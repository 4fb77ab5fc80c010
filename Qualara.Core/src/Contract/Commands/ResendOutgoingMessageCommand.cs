/*
 * Command that identifies one outgoing message by MessageId. Validation requires MessageId to pass
 * IsEntityId.
 */
using Qualara.Core.Validation.Guards;
using Qualara.Core.Validation.Guards.Validators;

namespace Qualara.Core.Contract.Commands
{
    public class ResendOutgoingMessageCommand : Command
    {
        /// <summary>
        /// The setter is private, so code outside this class cannot assign MessageId.
        /// </summary>
        public int MessageId { get; private set; }

        public override void Validate()
        {
            Verify.Ensure(this, it => it.MessageId).IsEntityId();
        }
    }
}
