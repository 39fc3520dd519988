/// <summary>
/// Data of one entry of a FreeScrollGrid; each cell shows one through FreeScrollViewCell.UpdateData.
/// </summary>
public class FreeCellData
{
}
