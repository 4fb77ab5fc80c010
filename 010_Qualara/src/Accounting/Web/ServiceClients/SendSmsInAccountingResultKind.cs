/*
 * SMS sending outcomes: Success 1, then two failure reasons 2 and 3.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public enum SendSmsInAccountingResultKind
{
    Success = 1,
    SmsSendingDisabled,
    DirectPhoneSendingFailed,
}
