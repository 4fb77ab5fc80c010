/*
 * Wraps a folder entity so that it can be the target of partial media folder updates.
 */
namespace Qualara.Media.Web.ServiceClients
{
	using Qualara.Core.Contract.Api;

	public class MediaFolderEditModel
	{
		public MediaFolderEntity Folder { get; set; }
	}
}
