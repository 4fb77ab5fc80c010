/*
 * Customer subscription record that links an actor to a sales subscription. It carries product
 * instances, discount, factor, rental settings and run dates. Audit info covers creation, update,
 * deletion, import and takeover. The Subscription reference sits next to its SubscriptionId, and
 * the Billwerk handle sits with the two Billwerk flags. The end date, the run dates, the start
 * period and RegardingInstanceId are nullable.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Audit;
using System.Diagnostics;

namespace Qualara.Financial.Web.ServiceClients
{
    [DebuggerDisplay("CustomerSubscription Id={Id}")]
    public partial class CustomerSubscription
    {
        public int ActorId { get; set; }

        public ModificationInfo CreatedInfo { get; set; }

        public NullableTraceInfo DeleteInfo { get; set; }

        public CustomerSubscriptionDiscount Discount { get; set; }

        public DateTime? EndAt { get; set; }

        public CustomerSubscriptionFactor Factor { get; set; }

        /// <summary>
        /// The DebuggerDisplay attribute on the class shows this value in the debugger.
        /// </summary>
        public int Id { get; set; }

        public string ImportedBillwerkHandle { get; set; }

        public NullableTraceInfo ImportedInfo { get; set; }

        public IList<CustomerSubscriptionProductInstance> Instances { get; set; }

        public bool IsIntegratedWithBillwerk { get; set; }

        public DateTime? LastRunAt { get; set; }

        public DateTime? NextRunAt { get; set; }

        public int NumericIdentifier { get; set; }

        public int? RegardingInstanceId { get; set; }

        public RentalSettings RentalSettings { get; set; }

        public bool ShouldBeIntegratedWithBillwerk { get; set; }

        public bool ShouldRunFullPeriod { get; set; }

        public DateTime? StartPeriod { get; set; }

        public string Subject { get; set; }

        public SalesSubscription Subscription { get; set; }

        public int SubscriptionId { get; set; }

        public NullableTraceInfo TakenOverInfo { get; set; }

        public Guid UniqueId { get; set; }

        public ModificationInfo UpdatedInfo { get; set; }

        public CustomerSubscription()
        {
            // Instances starts as an empty list, so it is not null unless a caller replaces it.
            Instances = new List<CustomerSubscriptionProductInstance>();
        }
    }
}
