// Stand-in for PlayMaker (HutongGames.PlayMaker): FSM variables (NamedVariable and the Fsm* types), FsmVariables and the action parameter types.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace HutongGames.PlayMaker
{
	public abstract class NamedVariable
	{
		protected NamedVariable() { }
		protected NamedVariable(string name) { Name = name; UseVariable = !string.IsNullOrEmpty(name); }
		public string Name { get; set; }
		public bool UseVariable { get; set; }
		public bool IsNone { get { return UseVariable && string.IsNullOrEmpty(Name); } }
	}

	public class FsmBool : NamedVariable
	{
		public FsmBool() { }
		public FsmBool(string name) : base(name) { }
		public bool Value { get; set; }
		public static implicit operator FsmBool(bool value) { return new FsmBool { Value = value }; }
	}

	public class FsmInt : NamedVariable
	{
		public FsmInt() { }
		public FsmInt(string name) : base(name) { }
		public int Value { get; set; }
		public static implicit operator FsmInt(int value) { return new FsmInt { Value = value }; }
	}

	public class FsmFloat : NamedVariable
	{
		public FsmFloat() { }
		public FsmFloat(string name) : base(name) { }
		public float Value { get; set; }
		public static implicit operator FsmFloat(float value) { return new FsmFloat { Value = value }; }
	}

	public class FsmString : NamedVariable
	{
		public FsmString() { }
		public FsmString(string name) : base(name) { }
		public string Value { get; set; } = "";
		public static implicit operator FsmString(string value) { return new FsmString { Value = value }; }
	}

	public class FsmVector2 : NamedVariable
	{
		public FsmVector2() { }
		public FsmVector2(string name) : base(name) { }
		public Vector2 Value { get; set; }
		public static implicit operator FsmVector2(Vector2 value) { return new FsmVector2 { Value = value }; }
	}

	public class FsmVector3 : NamedVariable
	{
		public FsmVector3() { }
		public FsmVector3(string name) : base(name) { }
		public Vector3 Value { get; set; }
		public static implicit operator FsmVector3(Vector3 value) { return new FsmVector3 { Value = value }; }
	}

	public class FsmColor : NamedVariable
	{
		public FsmColor() { }
		public FsmColor(string name) : base(name) { }
		public Color Value { get; set; }
		public static implicit operator FsmColor(Color value) { return new FsmColor { Value = value }; }
	}

	public class FsmGameObject : NamedVariable
	{
		public FsmGameObject() { }
		public FsmGameObject(string name) : base(name) { }
		public GameObject Value { get; set; }
		public static implicit operator FsmGameObject(GameObject value) { return new FsmGameObject { Value = value }; }
	}

	public class FsmObject : NamedVariable
	{
		public FsmObject() { }
		public FsmObject(string name) : base(name) { }
		public Object Value { get; set; }
	}

	public class FsmMaterial : NamedVariable
	{
		public FsmMaterial() { }
		public FsmMaterial(string name) : base(name) { }
		public Material Value { get; set; }
	}

	public class FsmTexture : NamedVariable
	{
		public FsmTexture() { }
		public FsmTexture(string name) : base(name) { }
		public Texture Value { get; set; }
	}

	public class FsmArray : NamedVariable
	{
		public FsmArray() { }
		public FsmArray(string name) : base(name) { }
		public object[] Values { get; set; } = new object[0];
		public int Length { get { return Values.Length; } }
		public object Get(int index) { return Values[index]; }
		public void Set(int index, object value) { Values[index] = value; }
	}

	public class FsmOwnerDefault
	{
		public OwnerDefaultOption OwnerOption { get; set; }
		public FsmGameObject GameObject { get; set; } = new FsmGameObject();
	}

	public class FsmEventTarget
	{
		public enum EventTarget { Self, GameObject, GameObjectFSM, FSMComponent, BroadcastAll }
		public EventTarget target;
		public FsmOwnerDefault gameObject = new FsmOwnerDefault();
		public FsmString fsmName = "";
		public FsmBool sendToChildren = false;
		public FsmBool excludeSelf = false;
		public PlayMakerFSM fsmComponent;
	}

	// Sets the member PropertyName of TargetObject.Value to Value (an Fsm* variable gives its Value).
	public class FsmProperty
	{
		public FsmObject TargetObject = new FsmObject { UseVariable = true };
		public string PropertyName;
		public object Value;
		public bool setProperty;

		public void SetValue()
		{
			object target = TargetObject.Value;
			if (target == null || !setProperty || string.IsNullOrEmpty(PropertyName)) return;
			object value = Value is NamedVariable v ? v.GetType().GetProperty("Value").GetValue(v) : Value;
			// Only a member declared on the target's own type is looked up, by one name, while
			// PlayMaker's FsmProperty also follows a dotted path such as transform.position.
			PropertyInfo p = target.GetType().GetProperty(PropertyName);
			if (p != null) p.SetValue(target, value);
			else target.GetType().GetField(PropertyName).SetValue(target, value);
		}
	}

	public class FsmVariables
	{
		public static FsmVariables GlobalVariables { get { return PlayMakerGlobals.Instance.Variables; } }

		internal readonly List<NamedVariable> all = new List<NamedVariable>();

		// Declares a variable; bind it by putting the returned instance in the action's field.
		public T Add<T>(T variable) where T : NamedVariable { all.Add(variable); return variable; }

		T Find<T>(string name) where T : NamedVariable
		{
			foreach (NamedVariable v in all) if (v.Name == name && v is T t) return t;
			return null;
		}
		/// <summary>
		/// A name with no variable of that type gives null here, while PlayMaker's GetFsm methods
		/// give a new variable with that name (its FindFsm methods are the ones that give null).
		/// </summary>
		public FsmBool GetFsmBool(string name) { return Find<FsmBool>(name); }
		public FsmInt GetFsmInt(string name) { return Find<FsmInt>(name); }
		public FsmFloat GetFsmFloat(string name) { return Find<FsmFloat>(name); }
		public FsmString GetFsmString(string name) { return Find<FsmString>(name); }
		public FsmGameObject GetFsmGameObject(string name) { return Find<FsmGameObject>(name); }
	}
}
