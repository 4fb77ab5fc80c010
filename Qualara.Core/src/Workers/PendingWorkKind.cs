/*
 * Kinds of pending work, given the bit values 1 and 2.
 */
namespace Qualara.Core.Workers
{
	public enum PendingWorkKind
	{
		BatchesCount = 1 << 0,
		Some = 1 << 1
	}
}
