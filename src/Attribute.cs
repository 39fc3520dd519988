using System.Collections.Generic;
using System.Text;

namespace Kpro
{
	/// <summary>
	/// A stat: its own base value plus named modifiers (BaseAttribute) found and updated by name.
	/// </summary>
	public class Attribute : BaseAttribute
	{
		private List<BaseAttribute> modifiers = new List<BaseAttribute>();

		public Attribute(float value, float multiplier, string name, int depth)
			: base(value, multiplier, name, depth)
		{
		}

		public float FinalValue
		{
			get { return GetTotalFinalValue(); }
		}

		public void Add(BaseAttribute attr)
		{
			modifiers.Add(attr);
		}

		public BaseAttribute Find(string name)
		{
			return modifiers.Find(m => m.Name == name);
		}

		// Base value times its multiplier, then layer by layer (ascending depth): the layer's values
		// are added and the sum scaled by the layer's multipliers.
		public float GetTotalFinalValue()
		{
			float total = Value * (1f + Multiplier);

			SortedDictionary<int, List<BaseAttribute>> layers = new SortedDictionary<int, List<BaseAttribute>>();
			for (int i = 0; i < modifiers.Count; i++)
			{
				if (!layers.ContainsKey(modifiers[i].Depth))
					layers.Add(modifiers[i].Depth, new List<BaseAttribute>());
				layers[modifiers[i].Depth].Add(modifiers[i]);
			}

			foreach (KeyValuePair<int, List<BaseAttribute>> layer in layers)
			{
				float add = 0f;
				float mul = 0f;
				for (int i = 0; i < layer.Value.Count; i++)
				{
					add += layer.Value[i].Value;
					mul += layer.Value[i].Multiplier;
				}
				total = (total + add) * (1f + mul);
			}

			return total;
		}

		public string Print()
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < modifiers.Count; i++)
			{
				sb.Append(" {").Append(modifiers[i].Name).Append(" : ").Append(modifiers[i].Value)
					.Append(" x ").Append(modifiers[i].Multiplier).Append(" (").Append(modifiers[i].Depth).Append(")}");
			}
			return sb.ToString();
		}
	}
}
