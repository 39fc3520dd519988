/// <summary>
/// Object layers; UI effects go on 8, the UI camera's layer.
/// </summary>
public enum Layer
{
    Effect2D = 8,
}
