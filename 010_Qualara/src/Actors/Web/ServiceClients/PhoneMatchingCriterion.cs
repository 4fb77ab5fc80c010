/*
 * Phone matching input: a required phone number, first name and last name, with an optional
 * default country code and an optional flag for differently written numbers.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Actors.Web.ServiceClients;

public class PhoneMatchingCriterion
{
    public Optional<string> DefaultCountryCode { get; set; }

    public required string FirstName { get; set; }

    public required string LastName { get; set; }

    public Optional<bool> MatchDifferentlyWrittenNumbers { get; set; }

    public required string PhoneNumber { get; set; }
}
