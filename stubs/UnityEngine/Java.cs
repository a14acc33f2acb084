// Stand-in for the Unity engine: the Android Java bridge (AndroidJavaObject/AndroidJavaClass). Each call is recorded and answers the type's default, or what the host set for that method (Host.SetJavaAnswer).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>One recorded call into the Java side (a constructor is the method "&lt;init&gt;").</summary>
	public sealed class JavaCall
	{
		public string ClassName { get; internal set; }
		public string Method { get; internal set; }
		public object[] Args { get; internal set; }
	}

	public class AndroidJavaObject : IDisposable
	{
		internal static readonly List<JavaCall> s_Calls = new List<JavaCall>();
		internal static readonly Dictionary<string, object> s_Answers = new Dictionary<string, object>();
		internal readonly string m_ClassName;

		internal AndroidJavaObject(string className) { m_ClassName = className; }

		internal object Record(string method, object[] args, Type result = null)
		{
			s_Calls.Add(new JavaCall { ClassName = m_ClassName, Method = method, Args = args ?? new object[0] });
			if (result != null && s_Answers.TryGetValue(method, out object answer)) return answer;
			if (result == typeof(AndroidJavaObject)) return new AndroidJavaObject(m_ClassName + "." + method);
			return result != null && result.IsValueType ? Activator.CreateInstance(result) : null;
		}

		public void Call(string methodName, params object[] args) => Record(methodName, args);
		public ReturnType Call<ReturnType>(string methodName, params object[] args) => (ReturnType)Record(methodName, args, typeof(ReturnType));
		public void CallStatic(string methodName, params object[] args) => Record(methodName, args);
		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) => (ReturnType)Record(methodName, args, typeof(ReturnType));
		public FieldType GetStatic<FieldType>(string fieldName) => (FieldType)Record(fieldName, null, typeof(FieldType));
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { Record("<init>", null); }
	}
}
