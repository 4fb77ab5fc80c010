/*
 * Personal data for an Owner actor: names, title, salutation, initials, occupation, birth and
 * death dates, gender, marital status, person state, nationality id and Ssn.
 */
using System.Diagnostics;

namespace Qualara.Actors.Web.ServiceClients;

[DebuggerDisplay("PersonFieldset Id={Id}")]
public class PersonFieldset
{
    #region Properties

    public DateTimeOffset? BirthDateUtc { get; set; }

    public string BirthName { get; set; }

    public DateTimeOffset? DeathDateUtc { get; set; }

    public string FirstName { get; set; }

    /// <summary>
    /// Gender, MaritalStatus, PersonState and NationalityId are nullable, so null marks an unset
    /// value rather than the type's default.
    /// </summary>
    public Gender? Gender { get; set; }

    public int Id { get; set; }

    public string Initials { get; set; }

    public string LastName { get; set; }

    public string LastNamePrefix { get; set; }

    public MaritalStatus? MaritalStatus { get; set; }

    public string MiddleName { get; set; }

    public int? NationalityId { get; set; }

    public string Occupation { get; set; }

    public Actor Owner { get; set; }

    public PersonState? PersonState { get; set; }

    public string Salutation { get; set; }

    public string Ssn { get; set; }

    public string Title { get; set; }

    #endregion
}
