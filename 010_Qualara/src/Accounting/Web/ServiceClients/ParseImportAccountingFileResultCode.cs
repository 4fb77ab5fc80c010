/*
 * Parse outcomes: Success 1, NotSupportedFileExtension 2.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public enum ParseImportAccountingFileResultCode
{
    Success = 1,
    NotSupportedFileExtension,
}
