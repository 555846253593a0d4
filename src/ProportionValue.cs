using System.Collections.Generic;

/// <summary>
/// A value with its weight for a weighted random choice.
/// </summary>
public class ProportionValue<T>
{
	public float Proportion;

	public T Value;

	public ProportionValue<T> Clone()
	{
		return new ProportionValue<T>
		{
			Proportion = this.Proportion,
			Value = this.Value
		};
	}
}

public static class ProportionValue
{
	public static ProportionValue<T> Create<T>(float proportion, T value)
	{
		return new ProportionValue<T>
		{
			Proportion = proportion,
			Value = value
		};
	}

	/// <summary>
	/// Picks a value with a chance of its proportion over the sum of all; entries of zero or less
	/// are never picked. Default (null) when nothing can be picked.
	/// </summary>
	public static T ChooseByRandom<T>(List<ProportionValue<T>> list)
	{
		float total = 0f;
		foreach (ProportionValue<T> item in list)
		{
			if (item.Proportion > 0f)
			{
				total += item.Proportion;
			}
		}
		T last = default(T);
		float roll = UnityEngine.Random.value * total;
		foreach (ProportionValue<T> item in list)
		{
			if (item.Proportion <= 0f)
			{
				continue;
			}
			if (roll < item.Proportion)
			{
				return item.Value;
			}
			roll -= item.Proportion;
			last = item.Value;
		}
		// Reached only when the roll lands on the very top of the range.
		return last;
	}
}
