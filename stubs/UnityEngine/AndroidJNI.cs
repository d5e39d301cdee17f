// Stand-in for the Unity engine: AndroidJNI and jvalue, calling the Java side's stand-ins (stubs/Android) by reflection.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public struct jvalue
	{
		public bool z;
		public byte b;
		public char c;
		public short s;
		public int i;
		public long j;
		public float f;
		public double d;
		public IntPtr l;
	}

	public static class AndroidJNI
	{
		private const BindingFlags ALL = BindingFlags.Public | BindingFlags.NonPublic;

		// A handle is an index into this table of classes (Type), field IDs, method IDs, objects and strings; 0 is none.
		private static readonly List<object> sHandles = new List<object> { null };

		private static IntPtr Ref(object iObject)
		{
			if (iObject == null) return IntPtr.Zero;
			sHandles.Add(iObject);
			return (IntPtr)(sHandles.Count - 1);
		}
		private static object Deref(IntPtr iHandle) { return sHandles[(int)iHandle]; }

		// "com/x/y/MainActivity" is the stand-in class MainActivity (global namespace) of a loaded assembly.
		public static IntPtr FindClass(string iPath)
		{
			string aName = iPath.Substring(iPath.LastIndexOf('/') + 1);
			foreach (Assembly aAssembly in AppDomain.CurrentDomain.GetAssemblies()) {
				Type aType = aAssembly.GetType(aName);
				if (aType != null) return Ref(aType);
			}
			return IntPtr.Zero;
		}

		public static void ExceptionClear() { }
		public static IntPtr NewGlobalRef(IntPtr iObject) { return Ref(Deref(iObject)); }
		public static IntPtr NewStringUTF(string iText) { return Ref(iText); }

		public static IntPtr GetStaticFieldID(IntPtr iClass, string iName, string iSignature) { return Ref(((Type)Deref(iClass)).GetField(iName, ALL | BindingFlags.Static)); }
		public static IntPtr GetStaticObjectField(IntPtr iClass, IntPtr iField) { return Ref(((FieldInfo)Deref(iField)).GetValue(null)); }
		public static IntPtr GetMethodID(IntPtr iClass, string iName, string iSignature) { return FindMethod(iClass, iName, iSignature); }

		public static void CallVoidMethod(IntPtr iObject, IntPtr iMethod, jvalue[] iArgs) { Call(iObject, iMethod, iArgs); }
		public static bool CallBooleanMethod(IntPtr iObject, IntPtr iMethod, jvalue[] iArgs) { return (bool)Call(iObject, iMethod, iArgs); }

		// The method of that name taking as many parameters as the signature "(...)R" lists.
		private static IntPtr FindMethod(IntPtr iClass, string iName, string iSignature)
		{
			int aCount = 0;
			for (int i = 1; iSignature[i] != ')'; i++) {
				if (iSignature[i] == '[') continue;
				if (iSignature[i] == 'L') i = iSignature.IndexOf(';', i);
				aCount++;
			}
			foreach (MethodInfo aMethod in ((Type)Deref(iClass)).GetMethods(ALL | BindingFlags.Instance))
				if (aMethod.Name == iName && aMethod.GetParameters().Length == aCount) return Ref(aMethod);
			return IntPtr.Zero;
		}

		// jvalue arguments become the method's parameters by their types; extra entries are ignored.
		private static object Call(IntPtr iObject, IntPtr iMethod, jvalue[] iArgs)
		{
			MethodInfo aMethod = (MethodInfo)Deref(iMethod);
			ParameterInfo[] aParameters = aMethod.GetParameters();
			object[] aArgs = new object[aParameters.Length];
			for (int i = 0; i < aArgs.Length; i++) {
				jvalue a = iArgs[i];
				aArgs[i] = Type.GetTypeCode(aParameters[i].ParameterType) switch {
					TypeCode.Boolean => a.z, TypeCode.Byte => a.b, TypeCode.Char => a.c, TypeCode.Int16 => a.s, TypeCode.Int32 => a.i,
					TypeCode.Int64 => a.j, TypeCode.Single => a.f, TypeCode.Double => a.d, _ => Deref(a.l) };
			}
			try { return aMethod.Invoke(Deref(iObject), aArgs); }
			catch (TargetInvocationException e) { throw e.InnerException; }
		}
	}
}
