/*
 * Export settings for a bank account file: format, account and registration numbers, IBAN data,
 * file name and output folder, plus Id and a BankAccountSetup whose FileExportSettings can point
 * back here.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class BankAccountFileExportSettings
{
    public string? BankAccountNumber { get; set; }

    public BankAccountSetup BankAccountSetup { get; set; }

    public BankFileFormatKind BankFormat { get; set; }

    public string? BankRegistrationNumber { get; set; }

    public string? FileName { get; set; }

    public IbanRequisites? IbanRequisites { get; set; }

    public int Id { get; set; }

    public string? OutputFolder { get; set; }
}
