/*
 * Name and numeric id of the user attached to a booking operation.
 */
namespace Qualara.Accounting.Web.ServiceClients
{
    public class BookingOperationUser
    {
        public string Name { get; set; }
        public int UserId { get; set; }
    }
}
