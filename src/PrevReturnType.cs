/// <summary>
/// What UIMgr.Prev does with the current panel when the back key is pressed.
/// </summary>
public enum PrevReturnType
{
	None,				// show the previous panel and hide this one
	Hide,				// hide this one only
	Not,				// keep this one
	HideAndLastDepth,	// hide this one and move it to the back of the list
	HideEnvetReady,		// hide this one and show the previous panel once the hide has finished
}
