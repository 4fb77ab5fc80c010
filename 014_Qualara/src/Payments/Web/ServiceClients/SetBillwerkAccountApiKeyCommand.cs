/*
 * Command that carries the required Billwerk account API key string to be stored.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Payments.Web.ServiceClients;

public class SetBillwerkAccountApiKeyCommand : ICommand
{
    public required string ApiKey { get; set; }
}
