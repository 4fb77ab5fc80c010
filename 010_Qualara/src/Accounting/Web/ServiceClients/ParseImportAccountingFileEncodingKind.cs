/*
 * File encodings accepted for import parsing: Utf8 1, Utf7 2.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public enum ParseImportAccountingFileEncodingKind
{
    Utf8 = 1,
    Utf7,
}
