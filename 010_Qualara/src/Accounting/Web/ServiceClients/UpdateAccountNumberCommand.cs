/*
 * Command changing an account's number, both values required; ICommandWithResult ties it to an
 * UpdateAccountNumberResult reply.
 */
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Batching;

namespace Qualara.Accounting.Web.ServiceClients;

public class UpdateAccountNumberCommand : ICommandWithResult<UpdateAccountNumberResult>
{
	public required int AccountId { get; set; }

	public required int NewAccountNumber { get; set; }
}
