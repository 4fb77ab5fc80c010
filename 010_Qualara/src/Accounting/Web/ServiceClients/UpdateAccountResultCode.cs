/*
 * Account update outcomes: Success 1, ChangeAccountKindFailed 2.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public enum UpdateAccountResultCode
{
    Success = 1,
    ChangeAccountKindFailed,
}
