/*
 * Request for one page of actor attachments, chosen by Offset and Count. It can be narrowed by
 * actor, by attachment type, by a creation time range, and by file name, MIME type or title
 * patterns.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Actors.Web.ServiceClients
{
    public class GetActorAttachmentPageRequest : IRequest, IGetEntryPageRequestBase
    {
        public Optional<IReadOnlyList<int>> ActorIds { get; set; }

        public Optional<int[]> AttachmentTypeIds { get; set; }

        public required int Count { get; set; }

        public Optional<Range<DateTimeOffset?>> CreatedAt { get; set; }

        public Optional<string> FileNamePattern { get; set; }

        /// <summary>
        /// A nullable bool, so it can be true, false or not given.
        /// </summary>
        public bool? IncludeOverallEntryCount { get; set; }

        public Optional<string> MimeTypePattern { get; set; }

        public required int Offset { get; set; }

        public IList<ActorAttachmentSortInfo> SortInfo { get; set; }

        public Optional<string> TitlePattern { get; set; }

        /// <summary>
        /// SortInfo starts as an empty list.
        /// </summary>
        public GetActorAttachmentPageRequest()
        {
            SortInfo = new List<ActorAttachmentSortInfo>();
        }
    }
}
