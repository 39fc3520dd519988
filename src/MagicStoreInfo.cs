/// <summary>
/// One magic store slot. It has the honor store's fields, so NetData keeps both in
/// List&lt;HonorStoreInfo&gt;.
/// </summary>
public class MagicStoreInfo : NetData.HonorStoreInfo
{
}
