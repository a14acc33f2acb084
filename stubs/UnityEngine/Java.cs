// Stand-in for the Unity engine: the Android Java bridge (AndroidJavaObject/AndroidJavaClass). Each call is recorded and answers the type's default, or what the host set for that method (Host.SetJavaAnswer).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>One recorded call into the Java side: kind is "new", "Call", "CallStatic", "Get", "GetStatic", "Set", "SetStatic" or "Dispose".</summary>
	public sealed class JavaCall
	{
		public string ClassName { get; internal set; }
		public string Kind { get; internal set; }
		public string Method { get; internal set; }
		public object[] Args { get; internal set; }
		public override string ToString() => $"{Kind} {ClassName}.{Method}({string.Join(", ", Args)})";
	}

	public class AndroidJavaObject : IDisposable
	{
		internal static readonly List<JavaCall> s_Calls = new List<JavaCall>();
		internal static readonly Dictionary<string, object> s_Answers = new Dictionary<string, object>();
		internal readonly string m_ClassName;

		public AndroidJavaObject(string className, params object[] args) : this(className, true, args) { }
		internal AndroidJavaObject(string className, bool record, object[] args)
		{
			m_ClassName = className;
			if (record) Record("new", "<init>", args);
		}

		object Record(string kind, string method, object[] args, Type result = null)
		{
			s_Calls.Add(new JavaCall { ClassName = m_ClassName, Kind = kind, Method = method, Args = args ?? new object[0] });
			if (result != null && s_Answers.TryGetValue(method, out object answer)) return answer;
			if (result == null || !result.IsValueType && result != typeof(AndroidJavaObject) && result != typeof(AndroidJavaClass)) return null;
			if (result == typeof(AndroidJavaObject)) return new AndroidJavaObject(m_ClassName + "." + method, false, null);
			if (result == typeof(AndroidJavaClass)) return new AndroidJavaClass(m_ClassName + "." + method, false);
			return Activator.CreateInstance(result);
		}

		public void Call(string methodName, params object[] args) => Record("Call", methodName, args);
		public ReturnType Call<ReturnType>(string methodName, params object[] args) => (ReturnType)Record("Call", methodName, args, typeof(ReturnType));
		public void CallStatic(string methodName, params object[] args) => Record("CallStatic", methodName, args);
		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) => (ReturnType)Record("CallStatic", methodName, args, typeof(ReturnType));
		public FieldType Get<FieldType>(string fieldName) => (FieldType)Record("Get", fieldName, null, typeof(FieldType));
		public FieldType GetStatic<FieldType>(string fieldName) => (FieldType)Record("GetStatic", fieldName, null, typeof(FieldType));
		public void Set<FieldType>(string fieldName, FieldType val) => Record("Set", fieldName, new object[] { val });
		public void SetStatic<FieldType>(string fieldName, FieldType val) => Record("SetStatic", fieldName, new object[] { val });
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className, true, new object[0]) { }
		internal AndroidJavaClass(string className, bool record) : base(className, record, null) { }
	}
}
