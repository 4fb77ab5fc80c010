/*
 * Pairs a financial setup with its resolved account objects for editing.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class FinancialSetupEditModel
{
    public FinancialSetupAccountDescriptors AccountDescriptors { get; set; }
    public FinancialSetup Setup { get; set; }
}
