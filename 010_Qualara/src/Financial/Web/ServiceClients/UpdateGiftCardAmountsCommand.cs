/*
 * Command with a required list of gift card amount items; it returns UpdateGiftCardAmountsResult.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients
{
    public class UpdateGiftCardAmountsCommand : ICommandWithResult<UpdateGiftCardAmountsResult>
    {
        public required IList<UpdateGiftCardAmountItem> Items { get; set; }
    }
}
