/*
 * Gives the check result: Success, or AlreadyUsed for a rental option already used.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum RentalOptionCanBeUsedCheckResultCode
{
    Success = 1,
    AlreadyUsed = 2,
}
