/*
 * Either no service filter, or a filter limited to selected services.
 */
namespace Qualara.Core.Services
{
	public enum ServiceFilterKind
	{
		NoFilter,
		SelectedServices
	}
}
