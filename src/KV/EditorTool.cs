using System;

// Inspector drawing hints; they do nothing at run time.
namespace KV.EditorTool
{
	[AttributeUsage (AttributeTargets.Field)]
	public class HideAttribute : Attribute
	{
	}

	/// <summary>
	/// Shown only while the bool field boolName equals isShowValue.
	/// </summary>
	[AttributeUsage (AttributeTargets.Field)]
	public class VisibilityWithBoolAttribute : Attribute
	{
		public readonly string boolName;
		public readonly bool isShowValue;

		public VisibilityWithBoolAttribute (string boolName, bool isShowValue)
		{
			this.boolName = boolName;
			this.isShowValue = isShowValue;
		}
	}

	/// <summary>
	/// Shown only while the enum field enumName equals enumValue (isEqual true) or differs from it
	/// (isEqual false).
	/// </summary>
	[AttributeUsage (AttributeTargets.Field)]
	public class VisibilityWithEnumAttribute : Attribute
	{
		public readonly string enumName;
		public readonly bool isEqual;
		public readonly int enumValue;

		public VisibilityWithEnumAttribute (string enumName, bool isEqual, int enumValue)
		{
			this.enumName = enumName;
			this.isEqual = isEqual;
			this.enumValue = enumValue;
		}
	}

	/// <summary>
	/// Both conditions above at once.
	/// </summary>
	[AttributeUsage (AttributeTargets.Field)]
	public class VisibilityWithBoolAndEnumAttribute : Attribute
	{
		public readonly string boolName;
		public readonly bool isShowValue;
		public readonly string enumName;
		public readonly bool isEqual;
		public readonly int enumValue;

		public VisibilityWithBoolAndEnumAttribute (string boolName, bool isShowValue, string enumName, bool isEqual, int enumValue)
		{
			this.boolName = boolName;
			this.isShowValue = isShowValue;
			this.enumName = enumName;
			this.isEqual = isEqual;
			this.enumValue = enumValue;
		}
	}
}
