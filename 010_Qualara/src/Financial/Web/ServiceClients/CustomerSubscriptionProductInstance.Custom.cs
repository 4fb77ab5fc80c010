/*
 * Link between a customer subscription and one product instance. It holds a display name and audit
 * info for creation and update. The DebuggerDisplay attribute shows it in the debugger by Id.
 */
using Qualara.Core.Contract.Api.Audit;
using System.Diagnostics;

namespace Qualara.Financial.Web.ServiceClients
{
    [DebuggerDisplay("CustomerSubscriptionProductInstance Id={Id}")]
    public partial class CustomerSubscriptionProductInstance
    {
        public ModificationInfo CreatedInfo { get; set; }

        public CustomerSubscription CustomerSubscription { get; set; }

        public int CustomerSubscriptionId { get; set; }

        public string DisplayName { get; set; }

        public int Id { get; set; }

        public int ProductInstanceId { get; set; }

        public ModificationInfo UpdatedInfo { get; set; }
    }
}
