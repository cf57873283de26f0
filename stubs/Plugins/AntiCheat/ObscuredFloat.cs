// Stand-in for CodeStage Anti-Cheat Toolkit's ObscuredFloat: here a plain float holder (no in-memory masking),
// converting to and from float implicitly.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	[Serializable]
	public struct ObscuredFloat : IEquatable<ObscuredFloat>, IFormattable
	{
		float m_value;

		ObscuredFloat(float value)
		{
			m_value = value;
		}

		public static implicit operator ObscuredFloat(float value)
		{
			return new ObscuredFloat(value);
		}

		public static implicit operator float(ObscuredFloat value)
		{
			return value.m_value;
		}

		public static ObscuredFloat operator ++(ObscuredFloat input)
		{
			return new ObscuredFloat(input.m_value + 1);
		}

		public static ObscuredFloat operator --(ObscuredFloat input)
		{
			return new ObscuredFloat(input.m_value - 1);
		}

		public override bool Equals(object obj)
		{
			return obj is ObscuredFloat && Equals((ObscuredFloat)obj);
		}

		public bool Equals(ObscuredFloat obj)
		{
			return m_value.Equals(obj.m_value);
		}

		public override int GetHashCode()
		{
			return m_value.GetHashCode();
		}

		public override string ToString()
		{
			return m_value.ToString();
		}

		// Formats like the value itself ("{0:N0}" and the like).
		public string ToString(string format, IFormatProvider provider)
		{
			return m_value.ToString(format, provider);
		}
	}
}
