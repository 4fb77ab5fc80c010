/*
 * Holds a single nullable integer, Px, which stays null until assigned.
 */
namespace Qualara.Actors.Web.ServiceClients
{
    public class Width
    {
        public int? Px { get; set; }
    }
}
