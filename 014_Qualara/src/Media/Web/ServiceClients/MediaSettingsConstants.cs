/*
 * Setting names for the media settings root, the images category and the maximum image size, with
 * 2560 pixels as the default maximum.
 */
namespace Qualara.Media.Web.ServiceClients;

public static class MediaSettingsConstants
{
    public const string SettingsRootSystemName = "MediaRoot";

    public const string ImagesCategorySystemName = "MediaImagesCategory";

    public const string MaxImageSizeInPixelsSettingSystemName = "MaxImageSizeInPixels";

    public const int DefaultMaxImageSizeInPixels = 2560;
}
