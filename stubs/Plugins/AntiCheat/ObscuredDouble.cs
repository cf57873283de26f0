// Stand-in for CodeStage Anti-Cheat Toolkit's ObscuredDouble: here a plain double holder (no in-memory masking),
// converting to and from double implicitly.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	[Serializable]
	public struct ObscuredDouble : IEquatable<ObscuredDouble>, IFormattable
	{
		double m_value;

		ObscuredDouble(double value)
		{
			m_value = value;
		}

		public static implicit operator ObscuredDouble(double value)
		{
			return new ObscuredDouble(value);
		}

		public static implicit operator double(ObscuredDouble value)
		{
			return value.m_value;
		}

		public static ObscuredDouble operator ++(ObscuredDouble input)
		{
			return new ObscuredDouble(input.m_value + 1);
		}

		public static ObscuredDouble operator --(ObscuredDouble input)
		{
			return new ObscuredDouble(input.m_value - 1);
		}

		public override bool Equals(object obj)
		{
			return obj is ObscuredDouble && Equals((ObscuredDouble)obj);
		}

		public bool Equals(ObscuredDouble obj)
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
