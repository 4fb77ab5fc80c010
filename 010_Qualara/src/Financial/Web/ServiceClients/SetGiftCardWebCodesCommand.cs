/*
 * Submits a required list of gift card web codes and returns a SetGiftCardWebCodesResult.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public class SetGiftCardWebCodesCommand : ICommandWithResult<SetGiftCardWebCodesResult>
{
    public required IList<GiftCardWebCodeData> WebCodes
    {
        get;
        set;
    }
}
