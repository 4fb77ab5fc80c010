/*
 * Names two explicitly numbered values, Id as 1 and Name as 2, so a default of zero matches
 * neither.
 */
namespace Qualara.Security.Web.ServiceClients
{
    public enum IdentifyGroupBy
    {
        Id = 1,
        Name = 2,
    }
}
