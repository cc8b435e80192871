// Stand-in for PlayMaker (HutongGames.PlayMaker): the editor attributes and enums the actions name, and ReflectionUtils.
using System;
using System.Reflection;

namespace HutongGames.PlayMaker
{
	public enum UIHint { None, Variable, Tag, Animation, ScriptComponent, Layer }
	/// <summary>
	/// PlayMaker has many action categories; GameObject is the only one here.
	/// </summary>
	public enum ActionCategory { GameObject }
	public enum OwnerDefaultOption { UseOwner, SpecifyGameObject }
	public enum MouseButton { Left, Right, Middle }

	/// <summary>
	/// These attributes drop their arguments, while PlayMaker's keep them, as in Tooltip's Text.
	/// </summary>
	public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string text) { } }
	public sealed class TitleAttribute : Attribute { public TitleAttribute(string text) { } }
	public sealed class ActionSectionAttribute : Attribute { public ActionSectionAttribute(string section) { } }
	public sealed class RequiredFieldAttribute : Attribute { }
	public sealed class UIHintAttribute : Attribute { public UIHintAttribute(UIHint hint) { } }
	public sealed class ObjectTypeAttribute : Attribute { public ObjectTypeAttribute(Type objectType) { } }
	public sealed class HasFloatSliderAttribute : Attribute { public HasFloatSliderAttribute(float min, float max) { } }
	public sealed class CheckForComponentAttribute : Attribute { public CheckForComponentAttribute(params Type[] types) { } }
	public sealed class ActionCategoryAttribute : Attribute
	{
		public ActionCategoryAttribute(string category) { }
		public ActionCategoryAttribute(ActionCategory category) { }
	}

	public static class ReflectionUtils
	{
		public static Type GetGlobalType(string typeName)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(typeName);
				if (t != null) return t;
			}
			return null;
		}
	}
}
