/*
 * IGeneralTaskUpdate carrying only a task id, which is not required.
 */
using Qualara.Core.Contract.Api;

#nullable enable

namespace Qualara.Financial.Web.ServiceClients
{
    public class CreateGeneralTaskUpdate : IGeneralTaskUpdate
    {
        public int TaskId { get; set; }
    }
}
