/*
 * Result of one communication data existence check: the entity kind, a result code and a nullable
 * has-data flag.
 */
using Qualara.Core.Contract.DataExistence;

namespace Qualara.Communication.Web.ServiceClients;

public class CommunicationDataExistenceResult
{
	public bool? HasData { get; set; }

	public CommunicationDataExistenceKind RelatedEntityKind { get; set; }

	public DataExistenceResultCode ResultCode { get; set; }
}
