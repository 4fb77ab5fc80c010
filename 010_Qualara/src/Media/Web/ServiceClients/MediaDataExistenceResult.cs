/*
 * Reports whether data exists for a media folder or a media item; HasData is nullable and sits
 * alongside a result code.
 */
namespace Qualara.Media.Web.ServiceClients
{
	using Qualara.Core.Contract.DataExistence;

	public class MediaDataExistenceResult
	{
		public bool? HasData { get; set; }
		public MediaDataExistenceKind RelatedEntityKind { get; set; }
		public DataExistenceResultCode ResultCode { get; set; }
	}
}
