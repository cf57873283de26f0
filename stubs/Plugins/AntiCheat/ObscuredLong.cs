// Stand-in for CodeStage Anti-Cheat Toolkit's ObscuredLong: here a plain long holder (no in-memory masking),
// converting to and from long implicitly.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	[Serializable]
	public struct ObscuredLong : IEquatable<ObscuredLong>, IFormattable
	{
		long m_value;

		ObscuredLong(long value)
		{
			m_value = value;
		}

		public static implicit operator ObscuredLong(long value)
		{
			return new ObscuredLong(value);
		}

		public static implicit operator long(ObscuredLong value)
		{
			return value.m_value;
		}

		public static ObscuredLong operator ++(ObscuredLong input)
		{
			return new ObscuredLong(input.m_value + 1);
		}

		public static ObscuredLong operator --(ObscuredLong input)
		{
			return new ObscuredLong(input.m_value - 1);
		}

		public override bool Equals(object obj)
		{
			return obj is ObscuredLong && Equals((ObscuredLong)obj);
		}

		public bool Equals(ObscuredLong obj)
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
