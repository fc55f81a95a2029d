// Stand-in for Unity's UnityEngine.Events: UnityAction, UnityEvent(<T0>) with runtime and persistent (inspector) listeners.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public enum UnityEventCallState { Off, EditorAndRuntime, RuntimeOnly }

	// One inspector-wired call: a method of target by name; argument (text) or objectArgument is the fixed
	// argument, and with neither the event's own arguments are passed (or none).
	[Serializable]
	public class PersistentCall
	{
		public Object target;
		public string methodName;
		public string argument;
		public Object objectArgument;
		public UnityEventCallState callState = UnityEventCallState.RuntimeOnly;

		internal void Invoke(object[] eventArgs)
		{
			if (callState == UnityEventCallState.Off || target == null || string.IsNullOrEmpty(methodName)) return;
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			var methods = new List<MethodInfo>();
			for (var t = target.GetType(); t != null; t = t.BaseType) methods.AddRange(t.GetMethods(flags).Where(m => m.Name == methodName));
			bool hasFixed = argument != null || !ReferenceEquals(objectArgument, null);
			if (hasFixed)
			{
				var m = methods.FirstOrDefault(x => x.GetParameters().Length == 1);
				if (m == null) throw new MissingMethodException(target.GetType().Name, methodName);
				Call(m, new[] { Convert(m.GetParameters()[0].ParameterType) });
				return;
			}
			var dynamicCall = methods.FirstOrDefault(x => Matches(x.GetParameters(), eventArgs));
			if (dynamicCall != null) { Call(dynamicCall, eventArgs); return; }
			var plain = methods.FirstOrDefault(x => x.GetParameters().Length == 0);
			if (plain == null) throw new MissingMethodException(target.GetType().Name, methodName);
			Call(plain, null);
		}

		void Call(MethodInfo m, object[] args)
		{
			try { m.Invoke(target, args); }
			catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
		}

		static bool Matches(ParameterInfo[] ps, object[] args)
		{
			if (args.Length == 0 || ps.Length != args.Length) return false;
			for (int i = 0; i < ps.Length; i++)
				if (args[i] != null && !ps[i].ParameterType.IsInstanceOfType(args[i])) return false;
			return true;
		}

		object Convert(Type type)
		{
			if (!ReferenceEquals(objectArgument, null)) return objectArgument;
			if (type == typeof(string)) return argument;
			if (type.IsEnum) return Enum.Parse(type, argument);
			return System.Convert.ChangeType(argument, type, CultureInfo.InvariantCulture);
		}
	}

	[Serializable]
	public abstract class UnityEventBase
	{
		[SerializeField] List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

		// Runtime listeners are not serialized (an Instantiate copy starts without them), so they live outside the object.
		static readonly ConditionalWeakTable<UnityEventBase, List<Delegate>> runtime = new ConditionalWeakTable<UnityEventBase, List<Delegate>>();

		List<PersistentCall> Calls => m_PersistentCalls ?? (m_PersistentCalls = new List<PersistentCall>());
		internal List<Delegate> Runtime => runtime.GetValue(this, _ => new List<Delegate>());

		public void SetPersistentListenerState(int index, UnityEventCallState state)
		{
			if (index >= 0 && index < Calls.Count) Calls[index].callState = state;
		}

		// Host-facing: what the inspector would wire (target's method by name, optional fixed argument).
		public void AddPersistentListener(Object target, string methodName) =>
			Calls.Add(new PersistentCall { target = target, methodName = methodName });
		public void AddPersistentListener(Object target, string methodName, object argument)
		{
			var call = new PersistentCall { target = target, methodName = methodName };
			if (argument is Object o) call.objectArgument = o;
			else call.argument = argument == null ? null : System.Convert.ToString(argument, CultureInfo.InvariantCulture);
			Calls.Add(call);
		}


		protected void InvokeAll(object[] args, Action<Delegate> callRuntime)
		{
			foreach (var call in Calls.ToList()) call.Invoke(args);
			foreach (var d in Runtime.ToList()) callRuntime(d);
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		/// <summary>
		/// Only Invoke is here, so runtime listeners cannot be added to this stub's UnityEvent;
		/// Unity's UnityEvent also has AddListener, RemoveListener and RemoveAllListeners.
		/// </summary>
		public void Invoke() => InvokeAll(Array.Empty<object>(), d => ((UnityAction)d)());
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		/// <summary>
		/// Listeners can only be added in this stub; Unity's UnityEvent&lt;T0&gt; also has
		/// RemoveListener and RemoveAllListeners.
		/// </summary>
		public void AddListener(UnityAction<T0> call) => Runtime.Add(call);
		public void Invoke(T0 arg0) => InvokeAll(new object[] { arg0 }, d => ((UnityAction<T0>)d)(arg0));
	}
}
