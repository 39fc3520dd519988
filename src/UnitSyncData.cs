/// <summary>
/// 배틀 동기화 유닛 데이터: the card data of one unit plus its slot and unit table id.
/// </summary>
public class UnitSyncData : BaseSyncData
{
	public byte SlotNo;

	public uint LowID;
}
