/// <summary>
/// /store/coupon: the caller reads the reply's coupon.Msg itself.
/// </summary>
public class CouponEnd : ProtocolModel
{
}
