/*
 * Settings verification severities: Error 1, Warning 2.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public enum SeldatixSettingsVerificationCode
{
    Error = 1,
    Warning,
}
