/*
 * Holds an overall validity flag and a list of per-organizational-unit results; the constructor
 * starts the list empty so callers can add to it without a null check.
 */
using System.Collections.Generic;

namespace Qualara.Accounting.Web.ServiceClients;

public class CreditorCategoriesValidationResult
{
    #region Properties

    public List<CreditorCategoriesValidationResultForOrganizationalUnit> CategoriesResultsPerUnit { get; set; }

    public bool IsValid { get; set; }

    #endregion

    #region Constructors

    public CreditorCategoriesValidationResult()
    {
        CategoriesResultsPerUnit = new List<CreditorCategoriesValidationResultForOrganizationalUnit>();
    }

    #endregion
}
