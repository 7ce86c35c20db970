/// <summary>
/// Receives the events of a CDralaviaEventDispatcher it was added to.
/// </summary>
public interface IDralaviaEventListener
{
	void OnDralaviaEvent(object aSource, int aEventId, object aEventData);
}
