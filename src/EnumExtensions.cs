using System;

public static class EnumExtensions
{
	/// <summary>
	/// The attribute T on the enum value's declaration, or null.
	/// </summary>
	public static T GetAttribute<T>(this Enum value) where T : Attribute
	{
		var member = value.GetType().GetField(value.ToString());
		if (member == null)
			return null;
		return (T)Attribute.GetCustomAttribute(member, typeof(T));
	}
}
