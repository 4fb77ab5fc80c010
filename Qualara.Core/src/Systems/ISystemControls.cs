/*
 * Shuts the system down with a given return code.
 */
namespace Qualara.Core.Systems
{
    public interface ISystemControls
    {
        void Shutdown(int returnCode);
    }
}
