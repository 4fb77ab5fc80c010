/*
 * Declares one blocking call that sends a financial SMS message and returns the Communication
 * area's SendSmsResult inside a Response.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Communication.Web.ServiceClients;

namespace Qualara.Financial.Web.ServiceClients;

public interface IFinancialSmsApiServiceClient
{
    [MustUseReturnValue]
    Qualara.Core.Contract.Api.Response.Response<SendSmsResult> SendFinancialSmsMessage(SendFinancialSmsMessageCommand command);
}
