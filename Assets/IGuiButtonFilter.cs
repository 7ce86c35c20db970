// global veto for the state changes of all buttons (CGuiButton.ButtonFilter)
public interface IGuiButtonFilter
{
	bool ButtonAllowed(CGuiButton _Button);
}
