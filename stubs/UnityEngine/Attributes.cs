// Stands in for the Unity engine: the attributes the scripts carry (field serialization, editor and Flash-export marks, which change nothing here).
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	public sealed class NotRenamedAttribute : Attribute
	{
	}

	public sealed class NotConvertedAttribute : Attribute
	{
	}
}

namespace UnityEngine.Internal
{
	// marks engine members that documentation leaves out; nothing reads it
	public sealed class ExcludeFromDocsAttribute : Attribute
	{
	}
}
