// Stand-in for Unity's AndroidJNI: class, field and method lookups and calls reach AndroidDevice, the host activity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct jvalue { public bool z; public int i; public long j; public float f; public double d; public IntPtr l; }

	public static class AndroidJNIHelper
	{
		// Each value fills the jvalue field of its C# type; a string becomes a Java string reference.
		public static jvalue[] CreateJNIArgArray(object[] args)
		{
			var a = new jvalue[args.Length];
			for (int n = 0; n < args.Length; n++)
				switch (args[n])
				{
					case bool z: a[n].z = z; break;
					case int i: a[n].i = i; break;
					case long j: a[n].j = j; break;
					case float f: a[n].f = f; break;
					case double d: a[n].d = d; break;
					case string s: a[n].l = AndroidJNI.Local(AndroidJNI.Ref(s)); break;
					default: throw new ArgumentException("no JNI type for " + args[n]?.GetType());
				}
			return a;
		}

		public static void DeleteJNIArgArray(object[] args, jvalue[] jniArgs)
		{
			for (int n = 0; n < args.Length; n++)
				if (args[n] is string)
					AndroidJNI.DeleteLocalRef(jniArgs[n].l);
		}
	}

	public static class AndroidJNI
	{
		record JRef(string Kind, string Name);
		const string Player = "com/unity3d/player/UnityPlayer";
		// Every reference (class, field, object, method, Java string) is its index + 1 in this table.
		static readonly List<object> refs = new();
		// The Java exception a failed lookup left pending, thrown by the next call.
		static string pending;
		// Local references held (classes, objects, strings): the game thread never returns to Java,
		// so they stay until deleted, and the VM aborts when its table of 512 overflows.
		static int locals;

		internal static IntPtr Local(IntPtr p)
		{
			if (p != IntPtr.Zero && ++locals > 512)
				throw new InvalidOperationException("JNI ERROR (app bug): local reference table overflow (max=512)");
			return p;
		}

		public static void DeleteLocalRef(IntPtr obj)
		{
			if (obj != IntPtr.Zero)
				locals--;
		}

		internal static IntPtr Ref(object o)
		{
			int k = refs.IndexOf(o);
			if (k < 0) { refs.Add(o); k = refs.Count - 1; }
			return k + 1;
		}

		internal static object Get(IntPtr p) => p > 0 && p <= refs.Count ? refs[(int)p - 1] : null;

		static bool Is(IntPtr p, string kind, string name) => Get(p) is JRef r && r.Kind == kind && r.Name == name;

		static IntPtr Lookup(bool found, JRef r, string error)
		{
			if (found) return Ref(r);
			pending ??= "java.lang." + error;
			return IntPtr.Zero;
		}

		public static int AttachCurrentThread() => 0;

		public static IntPtr FindClass(string name) =>
			Local(Lookup(name == Player || name == AndroidDevice.Class, new JRef("class", name), "NoClassDefFoundError: " + name));

		public static IntPtr GetStaticFieldID(IntPtr cls, string name, string sig) =>
			Lookup(Is(cls, "class", Player) && name == "currentActivity" && sig == "Landroid/app/Activity;", new JRef("field", name), $"NoSuchFieldError: {name} {sig}");

		public static IntPtr GetStaticObjectField(IntPtr cls, IntPtr field) =>
			Local(Lookup(Is(field, "field", "currentActivity"), new JRef("object", AndroidDevice.Class), "NullPointerException"));

		public static IntPtr GetMethodID(IntPtr cls, string name, string sig) =>
			Lookup(Is(cls, "class", AndroidDevice.Class) && AndroidDevice.Has(name, sig), new JRef("method", name + sig), $"NoSuchMethodError: {name} {sig}");

		public static void CallVoidMethod(IntPtr obj, IntPtr method, jvalue[] args) => Call(obj, method, args, 'V');
		public static bool CallBooleanMethod(IntPtr obj, IntPtr method, jvalue[] args) => (bool)Call(obj, method, args, 'Z');
		public static int CallIntMethod(IntPtr obj, IntPtr method, jvalue[] args) => (int)Call(obj, method, args, 'I');
		public static string CallStringMethod(IntPtr obj, IntPtr method, jvalue[] args) => (string)Call(obj, method, args, 'L');

		static object Call(IntPtr obj, IntPtr method, jvalue[] args, char returns)
		{
			string e = pending ?? "java.lang.NullPointerException";
			pending = null;
			if (Get(method) is not JRef { Kind: "method" } m || !Is(obj, "object", AndroidDevice.Class))
				throw new InvalidOperationException(e);
			int p = m.Name.IndexOf('(');
			string name = m.Name[..p], sig = m.Name[p..];
			if (sig[sig.IndexOf(')') + 1] != returns)
				throw new InvalidOperationException($"{name}{sig} called as returning {returns}");
			return AndroidDevice.Call(name, sig, args);
		}
	}
}
