/// <summary>
/// Battle sync unit data: the card data of one unit plus its slot and unit table id.
/// </summary>
public class UnitSyncData : BaseSyncData
{
	public byte SlotNo;

	public uint LowID;
}
