// Stand-in for CodeStage Anti-Cheat Toolkit's ObscuredInt: here a plain int holder (no in-memory masking),
// converting to and from int implicitly.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	[Serializable]
	public struct ObscuredInt : IEquatable<ObscuredInt>, IFormattable
	{
		int m_value;

		ObscuredInt(int value)
		{
			m_value = value;
		}

		public static implicit operator ObscuredInt(int value)
		{
			return new ObscuredInt(value);
		}

		public static implicit operator int(ObscuredInt value)
		{
			return value.m_value;
		}

		public static ObscuredInt operator ++(ObscuredInt input)
		{
			return new ObscuredInt(input.m_value + 1);
		}

		public static ObscuredInt operator --(ObscuredInt input)
		{
			return new ObscuredInt(input.m_value - 1);
		}

		public override bool Equals(object obj)
		{
			return obj is ObscuredInt && Equals((ObscuredInt)obj);
		}

		public bool Equals(ObscuredInt obj)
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
