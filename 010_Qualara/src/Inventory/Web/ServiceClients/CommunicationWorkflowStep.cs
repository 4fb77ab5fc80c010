/*
 * One step of a communication workflow type, with its own and its on-done communication settings,
 * a decimal price, schedule options and a Guid beside the integer Id.
 */
using System;
using System.Diagnostics;

namespace Qualara.Inventory.Web.ServiceClients
{
    [DebuggerDisplay("CommunicationWorkflowStep Id={Id}")]
    public class CommunicationWorkflowStep
    {
        public CommunicationSettings CommunicationSettings { get; set; }
        public string Description { get; set; }
        public int Id { get; set; }
        public CommunicationSettings OnDoneCommunicationSettings { get; set; }
        public decimal Price { get; set; }
        public ScheduleOptions ScheduleOptions { get; set; }
        public Guid StepGlobalId { get; set; }
    }
}
