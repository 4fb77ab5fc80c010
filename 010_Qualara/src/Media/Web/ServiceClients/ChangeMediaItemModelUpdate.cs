/*
 * Describes a change to a MediaItemEntity through five Optional fields: visibility, name, source
 * kind, and one source object each for Vimeo and YouTube.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Media.Web.ServiceClients
{
    public class ChangeMediaItemModelUpdate : IModelUpdateContract<MediaItemEntity>
    {
        public Optional<bool> IsPublic { get; set; }
        public Optional<string> MediaItemName { get; set; }
        public Optional<MediaSourceKind> SourceKind { get; set; }
        public Optional<VimeoMediaSource> VimeoSource { get; set; }
        public Optional<YoutubeMediaSource> YoutubeSource { get; set; }
    }
}
