/*
 * Media settings keys for the root, the images category and the max image size setting, plus 2560
 * as DefaultMaxImageSizeInPixels.
 */
namespace Qualara.Media.Web.ServiceClients;

public static class MediaSettingsConstants
{
    public const int DefaultMaxImageSizeInPixels = 2560;
    public const string ImagesCategorySystemName = "MediaImagesCategory";
    public const string MaxImageSizeInPixelsSettingSystemName = "MaxImageSizeInPixels";
    public const string SettingsRootSystemName = "MediaRoot";
}
