/*
 * Command to create a gift card type, returning an int. The display name and identifier are
 * required, while the amount and multiple-withdraw permission may be left out.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response;

using Qualara.Core.Contract.Api;
#nullable enable

namespace Qualara.Financial.Web.ServiceClients
{
    public class CreateGiftCardTypeCommand :  ICommandWithResult<int>
    {

        public Optional<decimal> Amount { get; set; }

        public required string DisplayName { get; set; }

        public required string Identifier { get; set; }

        public Optional<bool> IsMultipleWithdrawsAllowed { get; set; }
    }
}
