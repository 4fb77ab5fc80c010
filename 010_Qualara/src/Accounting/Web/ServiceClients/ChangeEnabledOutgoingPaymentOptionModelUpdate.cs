/*
 * Update that turns one outgoing payment option on or off; the flag is required.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class ChangeEnabledOutgoingPaymentOptionModelUpdate : IModelUpdateContract<OutgoingPaymentOption>
	{
		public required bool IsEnabled { get; set; }
	}
}
