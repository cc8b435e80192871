// Stand-in for FullInspector (an editor inspector and serializer library for Unity): its attributes only carry
// inspector layout, so they hold nothing; the base classes are the Unity types they extend.
using System;
using UnityEngine;

namespace FullInspector
{
	public enum CommentType { None, Info, Warning, Error }

	[AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
	public abstract class InspectorLayoutAttribute : Attribute { }

	/// <summary>
	/// These constructors drop their arguments, so no category, comment, range, order or name can
	/// be read back, unlike FullInspector's attributes, which keep them.
	/// </summary>
	public sealed class InspectorCategoryAttribute : InspectorLayoutAttribute { public InspectorCategoryAttribute(string category) { } }
	public sealed class InspectorCommentAttribute : InspectorLayoutAttribute { public InspectorCommentAttribute(CommentType type, string comment) { } }
	public sealed class CommentAttribute : InspectorLayoutAttribute { public CommentAttribute(CommentType type, string comment) { } }
	public sealed class InspectorDisabledAttribute : InspectorLayoutAttribute { }
	public sealed class InspectorDividerAttribute : InspectorLayoutAttribute { }
	public sealed class InspectorHeaderAttribute : InspectorLayoutAttribute { public InspectorHeaderAttribute(string header) { } }
	public sealed class InspectorHideIfAttribute : InspectorLayoutAttribute { public InspectorHideIfAttribute(string memberName) { } }
	public sealed class InspectorShowIfAttribute : InspectorLayoutAttribute { public InspectorShowIfAttribute(string memberName) { } }
	public sealed class InspectorHidePrimaryAttribute : InspectorLayoutAttribute { }
	public sealed class InspectorIndentAttribute : InspectorLayoutAttribute { }
	public sealed class InspectorMarginAttribute : InspectorLayoutAttribute { public InspectorMarginAttribute(int margin) { } }
	public sealed class MarginAttribute : InspectorLayoutAttribute { public MarginAttribute(int margin) { } }
	public sealed class InspectorNameAttribute : InspectorLayoutAttribute { public InspectorNameAttribute(string name) { } }
	public sealed class InspectorOrderAttribute : InspectorLayoutAttribute { public InspectorOrderAttribute(double order) { } }
	public sealed class InspectorRangeAttribute : InspectorLayoutAttribute { public InspectorRangeAttribute(float min, float max) { } }
	public sealed class InspectorTooltipAttribute : InspectorLayoutAttribute { public InspectorTooltipAttribute(string tooltip) { } }
	public sealed class InspectorButtonAttribute : InspectorLayoutAttribute { }
	public sealed class InspectorCollectionPagerAttribute : InspectorLayoutAttribute { public InspectorCollectionPagerAttribute(int pageMinimumCollectionLength) { } }
	public sealed class ShowInInspectorAttribute : InspectorLayoutAttribute { }
	public sealed class NotSerializedAttribute : InspectorLayoutAttribute { }

	public abstract class BaseSerializer { }
	public sealed class FullSerializerSerializer : BaseSerializer { }

	public abstract class BaseBehavior : MonoBehaviour
	{
		/// <summary>
		/// Empty here; FullInspector's BaseBehavior restores the object's serialized members in
		/// Awake.
		/// </summary>
		protected virtual void Awake() { }
	}
	public abstract class BaseScriptableObject<TSerializer> : ScriptableObject where TSerializer : BaseSerializer { }
	public abstract class BaseObject { }
}
