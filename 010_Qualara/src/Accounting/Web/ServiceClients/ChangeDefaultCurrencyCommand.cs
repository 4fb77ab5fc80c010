/*
 * Command to mark a currency as default or not; it returns Unit as its result and implements the
 * batching interface IMayDependOnInputCommand with int.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class ChangeDefaultCurrencyCommand : ICommand, ICommandWithResult<Unit>, IMayDependOnInputCommand<int>
	{
		public required int CurrencyId { get; set; }
        public required bool IsDefault { get; set; }
    }
}
