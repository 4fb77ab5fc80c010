using Qualara.Core.Contract.Api.Metadata;

namespace Qualara.Core.Contract.Metadata
{
	/// <summary>
	/// The package is selected by its descriptor.
	/// </summary>
	public interface IMetadataDownloader
	{
		/// <summary>
		/// Возвращает файл пакета метаданных.
		/// </summary>
		/// <param name="packageDescriptor">Дескриптор пакета, файл которого нужно загрузить.</param>
		void DownloadMeatadata(MetadataPackageDescriptor packageDescriptor);
	}
}
