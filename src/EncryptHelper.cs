
/// <summary>
/// Keeps table values masked in memory: SSecure* masks a value for storing, GSecure* gives the
/// stored value back (each pair is a round trip). The mask is a bit rotation, so an unset field
/// (0) still reads as 0.
/// </summary>
public class EncryptHelper
{
	public static byte SSecureBYTE(byte value)
	{
		return (byte)((value << 3) | (value >> 5));
	}

	public static byte GSecureBYTE(byte value)
	{
		return (byte)((value >> 3) | (value << 5));
	}

	public static ushort SSecureUSHORT(ushort value)
	{
		return (ushort)((value << 5) | (value >> 11));
	}

	public static ushort GSecureUSHORT(ushort value)
	{
		return (ushort)((value >> 5) | (value << 11));
	}

	public static uint SSecureUINT(uint value)
	{
		return (value << 7) | (value >> 25);
	}

	public static uint GSecureUINT(uint value)
	{
		return (value >> 7) | (value << 25);
	}

	public static int SSecureINT(int value)
	{
		return (int)SSecureUINT((uint)value);
	}

	public static int GSecureINT(int value)
	{
		return (int)GSecureUINT((uint)value);
	}
}
