namespace Qualara.Communication.Web.ServiceClients;

/// <summary>
/// Describes ways to check communication data existence.
/// </summary>
public enum CommunicationDataExistenceKind
{
    /// <summary>
    /// SMS which declares connection to actor.
    ///
    /// In database SMS which declares connection to actor is called actor SMS.
    /// </summary>
    ActorSms = 1,

    /// <summary>
    /// Sent emails where a question was raised by source person
    /// and answered by the entity sender user.
    ///
    /// In database those entities which declare connecting an actor with the entity user are
    /// called entity user actor details.
    /// </summary>
    SourceSentEmails,

    /// <summary>
    /// Sent emails which were sent to recipient.
    ///
    /// In database those entities which declare connecting an actor with the entity user are
    /// called entity user actor details.
    /// </summary>
    RecipientSentEmails
}
