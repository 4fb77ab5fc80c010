/*
 * Provides the client's name.
 */
namespace Qualara.Core.ServiceImpl
{
    public interface IClientInfoProvider
    {
        string Name { get; }
    }
}
