// receiver at the end of the CGuiCallbackReceiver chain (a CLogicGui or a script of the game)
public interface IGuiCallbackReceiver
{
	void OnGuiEvent(string _EventName, bool _bEventStart);
	void OnGuiButtonEvent(CGuiButton _Button, CStateObjects.EState _eState, string _EventIdentifier);
}
