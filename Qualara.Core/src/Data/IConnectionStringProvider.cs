/*
 * Exposes a single read-only connection string.
 */
namespace Qualara.Core.Data
{
	public interface IConnectionStringProvider
	{
		string ConnectionString { get; }
	}
}
