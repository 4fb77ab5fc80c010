/*
 * Work log results: Added is 1 and NothingToAdd is 2.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public enum AddWorkLogResultCode
    {
        Added = 1,
        NothingToAdd
    }
}
