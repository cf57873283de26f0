// Stand-in for CodeStage Anti-Cheat Toolkit's ObscuredBool: here a plain bool holder (no in-memory masking),
// converting to and from bool implicitly.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	[Serializable]
	public struct ObscuredBool : IEquatable<ObscuredBool>
	{
		bool m_value;

		ObscuredBool(bool value)
		{
			m_value = value;
		}

		public static implicit operator ObscuredBool(bool value)
		{
			return new ObscuredBool(value);
		}

		public static implicit operator bool(ObscuredBool value)
		{
			return value.m_value;
		}

		public override bool Equals(object obj)
		{
			return obj is ObscuredBool && Equals((ObscuredBool)obj);
		}

		public bool Equals(ObscuredBool obj)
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
	}
}
