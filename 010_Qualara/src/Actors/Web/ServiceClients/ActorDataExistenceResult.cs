/*
 * Reports for an actor whether related data of one kind exists, using a nullable HasData flag and
 * a ResultCode.
 */
using Qualara.Core.Contract.DataExistence;

namespace Qualara.Actors.Web.ServiceClients;

public class ActorDataExistenceResult
{
  public bool? HasData { get; set; }
  public ActorDataExistenceKind RelatedEntityKind { get; set; }
  public DataExistenceResultCode ResultCode { get; set; }
}
