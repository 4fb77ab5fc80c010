/*
 * A registration surface that can also finish setup by building the app context.
 */
namespace Qualara.Core.App.Builder
{
    public interface IAppContextBuilder : IAppContextRegistrator
    {
        IAppContext Build();
    }
}
