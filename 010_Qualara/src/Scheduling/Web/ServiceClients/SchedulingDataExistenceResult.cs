/*
 * Result holding a nullable HasData flag, a SchedulingDataExistenceKind for the related entity,
 * and a DataExistenceResultCode.
 */
using Qualara.Core.Contract.DataExistence;

namespace Qualara.Scheduling.Web.ServiceClients
{
    public class SchedulingDataExistenceResult
    {
        public bool? HasData { get; set; }
        public SchedulingDataExistenceKind RelatedEntityKind { get; set; }
        public DataExistenceResultCode ResultCode { get; set; }
    }
}
