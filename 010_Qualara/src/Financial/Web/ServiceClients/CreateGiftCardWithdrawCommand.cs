/*
 * Command to withdraw an amount from a gift card, returning a CreateGiftCardWithdrawResult. The
 * amount, card id and withdraw kind are required; the description, registration time and related
 * entity id may be left out.
 */
using System;

using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response;

using Qualara.Core.Contract.Api;
#nullable enable

namespace Qualara.Financial.Web.ServiceClients
{
    public class CreateGiftCardWithdrawCommand :  ICommandWithResult<CreateGiftCardWithdrawResult>
    {
        public required decimal Amount { get; set; }

        public Optional<string> Description { get; set; }

        public required int GiftCardId { get; set; }

        public required GiftCardWithdrawKind Kind { get; set; }

        public Optional<DateTimeOffset> RegisteredAt { get; set; }

        public Optional<int> RelatedEntityId { get; set; }
    }
}
