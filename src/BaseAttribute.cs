using System;

namespace Kpro
{
	/// <summary>
	/// A named stat value with its own multiplier. depth orders it among the modifiers of an
	/// Attribute: modifiers of a lower depth are applied first (OpCode names the two layers).
	/// With Security on, the value is kept scrambled in memory (EncryptHelper).
	/// </summary>
	public class BaseAttribute
	{
		public float Multiplier;
		public string Name;
		public int Depth;

		private float value;
		private int secureValue;
		private bool security;

		public BaseAttribute(float value, float multiplier, string name, int depth)
		{
			Value = value;
			Multiplier = multiplier;
			Name = name;
			Depth = depth;
		}

		public float Value
		{
			get
			{
				if (security)
					return BitConverter.Int32BitsToSingle(EncryptHelper.GSecureINT(secureValue));
				return value;
			}
			set
			{
				if (security)
					secureValue = EncryptHelper.SSecureINT(BitConverter.SingleToInt32Bits(value));
				else
					this.value = value;
			}
		}

		public bool Security
		{
			get { return security; }
			set
			{
				float current = Value;
				security = value;
				Value = current;
			}
		}
	}

	public enum OpCode
	{
		ADD = 0,
		MUL = 1,
	}
}
