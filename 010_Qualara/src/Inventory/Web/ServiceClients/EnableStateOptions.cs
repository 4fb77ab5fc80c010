/*
 * Flag values for filtering by enabled state: All is 3, the bitwise OR of Enabled (1) and Disabled
 * (2), and None is 0.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    [System.Flags]
    public enum EnableStateOptions
    {
        None = 0,

        Enabled = 1,

        Disabled = 2,

        All = 3,
    }
}
