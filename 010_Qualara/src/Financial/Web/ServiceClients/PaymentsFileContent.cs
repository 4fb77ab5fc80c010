/*
 * Holds a file name and the file's content as a single string.
 */
namespace Qualara.Financial.Web.ServiceClients
{
	public class PaymentsFileContent
	{
		public string Content { get; set; }
		public string FileName { get; set; }
	}
}
