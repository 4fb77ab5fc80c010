/*
 * Update that turns one incoming payment option on or off; the flag is required.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class ChangeEnabledIncomingPaymentOptionModelUpdate : IModelUpdateContract<IncomingPaymentOption>
	{
		public required bool IsEnabled { get; set; }
	}
}
