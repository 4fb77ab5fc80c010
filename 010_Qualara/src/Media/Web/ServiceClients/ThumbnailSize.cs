/*
 * Fixed thumbnail sizes; each value equals the first number in its name.
 */
namespace Qualara.Media.Web.ServiceClients;

public enum ThumbnailSize
{
    Size32x32 = 32,
    Size64x64 = 64,
    Size72x72 = 72,
    Size170x100 = 170,
    Size200x200 = 200,
    Size600x350 = 600,
    Size950x560 = 950,
    Size1920x1080 = 1920,
}
