/*
 * Records one request to synchronize an incoming email inbox. It holds creation and update times,
 * an error text and a background worker state.
 */
using Qualara.Core.Contract.Api.Localization;
using System;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.WorkQueues;
using System.Diagnostics;

namespace Qualara.Communication.Web.ServiceClients
{
    [DebuggerDisplay("SynchronizeIncomingEmailsRequisition Id={Id}")]
    public class SynchronizeIncomingEmailsRequisition
    {
        public DateTimeOffset CreatedAt { get; set; }
        public string Error { get; set; }
        public int Id { get; set; }
        public int IncomingEmailInboxId { get; set; }
        /// <summary>
        /// State uses the shared BackgroundWorkerRequisitionState enum and is marked for generated
        /// enum mapping.
        /// </summary>
        [GenerateEnumMapping]
        public BackgroundWorkerRequisitionState State { get; set; }
        public DateTimeOffset UpdatedAt { get; set; }
    }
}
