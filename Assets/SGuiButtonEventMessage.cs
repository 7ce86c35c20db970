// payload of the "OnGuiButtonEventMessage" message that every CGuiCallbackReceiver sends on a button event
public struct SGuiButtonEventMessage
{
	public CGuiButton			Button;
	public CStateObjects.EState	eState;
	public string				EventIdentifier;
}
