/*
 * Adds a Task-returning form of the financial SMS send. It returns the SendSmsResult type imported
 * from the Communication service clients.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Communication.Web.ServiceClients;

namespace Qualara.Financial.Web.ServiceClients;

public interface IFinancialSmsApiServiceAsyncClient : IFinancialSmsApiServiceClient
{
    [MustUseReturnValue]
    Task<Qualara.Core.Contract.Api.Response.Response<SendSmsResult>> SendFinancialSmsMessageAsync(SendFinancialSmsMessageCommand command);
}
