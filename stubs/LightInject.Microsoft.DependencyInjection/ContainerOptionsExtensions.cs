// Stand-in for LightInject.Microsoft.DependencyInjection.ContainerOptionsExtensions (package not served):
// the container settings that match Microsoft.Extensions.DependencyInjection.
namespace LightInject.Microsoft.DependencyInjection
{
    using System.Linq;

    public static class ContainerOptionsExtensions
    {
        public static ContainerOptions WithMicrosoftSettings(this ContainerOptions options)
        {
            options.DefaultServiceSelector = serviceNames => serviceNames.SingleOrDefault(string.IsNullOrWhiteSpace) ?? serviceNames.Last();
            options.EnablePropertyInjection = false;
            options.EnableCurrentScope = false;
            options.EnableOptionalArguments = true;
            return options;
        }
    }
}
