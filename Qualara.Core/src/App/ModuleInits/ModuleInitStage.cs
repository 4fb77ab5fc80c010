/*
 * Numeric stages rising from Core to Web, with Other set far above.
 */
namespace Qualara.Core.App.ModuleInits
{
    public enum ModuleInitStage
    {
        Core = 10,
        CoreData = 20,
        Data = 30,
        Domain = 40,
        CoreWeb = 50,
        Web = 60,
        Other = 10000
    }
}
