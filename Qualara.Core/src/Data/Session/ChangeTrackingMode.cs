/*
 * Change tracking switch. Values start at 1, so the default value 0 is neither member.
 */
namespace Qualara.Core.Data.Session
{
	public enum ChangeTrackingMode
	{
		Disabled = 1,
		Enabled = 2
	}
}
