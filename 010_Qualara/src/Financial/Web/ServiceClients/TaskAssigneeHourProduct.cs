/*
 * Links a task assignee option, by id, to a product by id.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public class TaskAssigneeHourProduct
    {
        public int Id { get; set; }
        public int ProductId { get; set; }
        public int TaskAssigneeOptionId { get; set; }
    }
}
