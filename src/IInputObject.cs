/// <summary>
/// A scene object that takes touch/mouse input (town buildings and units).
/// </summary>
public interface IInputObject
{
	void InputEvent(POINTER_INFO ptr);
}
