// Stand-in for UnityEngine.AndroidJavaObject and AndroidJavaClass: there is no Java VM here, so calls are logged and
// answer default values (a static object field answers another stand-in object).
namespace UnityEngine
{
	public class AndroidJavaObject
	{
		readonly string className;

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
		}

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			Debug.Log("Android: would call " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
			return default;
		}

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			if (typeof(FieldType) == typeof(AndroidJavaObject))
			{
				return (FieldType)(object)new AndroidJavaObject(className + "." + fieldName);
			}
			return default;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}
}
