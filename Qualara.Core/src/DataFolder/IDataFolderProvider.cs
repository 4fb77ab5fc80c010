/*
 * Resolves folder paths as strings for a module: the current tenant's data folder with optional
 * subfolders, its temp folder, or a folder named by a template or tenant domain.
 */
namespace Qualara.Core.DataFolder
{
    public interface IDataFolderProvider
    {
        string GetCurrentTenantDataFolder(string module, params string[] subFolders);

        string GetCurrentTenantTempFolder(string module);

        string GetTemplateOrTenantDataFolder(string templateOrTenantDomainName, string module);
    }
}
