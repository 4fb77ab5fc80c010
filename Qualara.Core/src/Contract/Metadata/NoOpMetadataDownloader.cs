/*
 * Implements IMetadataDownloader with a method that does nothing and ignores the descriptor it
 * receives.
 */
using Qualara.Core.Contract.Api.Metadata;

namespace Qualara.Core.Contract.Metadata
{
    public class NoOpMetadataDownloader : IMetadataDownloader
    {
        public void DownloadMeatadata(MetadataPackageDescriptor packageDescriptor)
        {
        }
    }
}
