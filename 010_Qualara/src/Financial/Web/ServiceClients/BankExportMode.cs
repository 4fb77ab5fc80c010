/*
 * Bank export modes, where File is 1 and the other mode is 2.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public enum BankExportMode
    {
        File = 1,
        Aiia
    }
}
