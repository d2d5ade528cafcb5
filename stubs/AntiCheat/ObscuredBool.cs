// Stand-in for Code Stage Anti-Cheat Toolkit's ObscuredBool (holds the value plainly).
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	[Serializable]
	public struct ObscuredBool : IEquatable<ObscuredBool>
	{
		/// <summary>
		/// Kept as a plain bool here, unlike Anti-Cheat Toolkit, which stores it encrypted.
		/// </summary>
		private bool value;

		private ObscuredBool(bool value)
		{
			this.value = value;
		}

		public static implicit operator ObscuredBool(bool value)
		{
			return new ObscuredBool(value);
		}

		public static implicit operator bool(ObscuredBool value)
		{
			return value.value;
		}

		public bool Equals(ObscuredBool other)
		{
			return value == other.value;
		}

		public override bool Equals(object obj)
		{
			return obj is ObscuredBool other && Equals(other);
		}

		public override int GetHashCode()
		{
			return value.GetHashCode();
		}

		public override string ToString()
		{
			return value.ToString();
		}
	}
}
