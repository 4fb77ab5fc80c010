/*
 * Write side of the operations registry: it accepts one described service operation.
 */
namespace Qualara.Core.App.Builder.ServiceRegistration
{
    public interface IServiceOperationsRegistrator
    {
        void AddServiceOperation(ServiceOperation serviceOperation);
    }
}
