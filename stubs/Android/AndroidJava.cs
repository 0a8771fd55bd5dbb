// Android stand-in: the Java bridge. AndroidJavaClass("com.unity3d.player.UnityPlayer") hands out the
// activity stand-in as "currentActivity"; Call and Call<T> call its method of the same name.
using System;
using System.Reflection;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		internal object m_target;

		internal AndroidJavaObject(object target) { m_target = target; }
		public AndroidJavaObject(string className, params object[] args)
		{
			if (className == "com.obrania.BillingModule.MarketActivity") m_target = new Activity.Market();
		}

		object Invoke(string methodName, object[] args)
		{
			// Unity throws an AndroidJavaException when the method is missing; here a missing
			// target or method gives null, the latter after an error log.
			if (m_target == null) return null;
			MethodInfo m = m_target.GetType().GetMethod(methodName);
			if (m == null) { Debug.LogError("AndroidJavaObject: no method " + methodName); return null; }
			return m.Invoke(m_target, args);
		}

		public void Call(string methodName, params object[] args) { Invoke(methodName, args); }
		public T Call<T>(string methodName, params object[] args) { return (T)Invoke(methodName, args); }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		readonly string m_className;
		public AndroidJavaClass(string className) : base(null) { m_className = className; }
		public T GetStatic<T>(string fieldName)
		{
			if (m_className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity")
				return (T)(object)new AndroidJavaObject(Activity.Current);
			return default(T);
		}
	}

	public static class JavaVM
	{
		public static int AttachCurrentThread() { return 0; }
	}
}
