namespace Common.Utils.GameEvents
{
    /// <summary>
    /// What GameEventsManager hands to its listeners; subclasses carry an event's data.
    /// </summary>
    public class GameEvent
    {
    }
}
