// Stand-in for UnityScript.Lang, the runtime of Unity's script language, which is not served.
// Its dynamic calls are handed on to Boo.Lang's RuntimeServices.
using System.Collections.Generic;
using Boo.Lang.Runtime;

namespace UnityScript.Lang
{
	public class Array
	{
		readonly List<object> items = new List<object>();

		public int length => items.Count;
		public object this[int index] => items[index];
		public void Add(object value) => items.Add(value);
		public void Clear() => items.Clear();
		public void RemoveAt(int index) => items.RemoveAt(index);
	}

	public static class UnityRuntimeServices
	{
		public static object Invoke(object target, string name, object[] args, System.Type scriptBaseType) => RuntimeServices.Invoke(target, name, args);
		public static object GetProperty(object target, string name) => RuntimeServices.GetProperty(target, name);
	}

	public static class UnityBuiltins
	{
		public static int parseInt(string value) => int.Parse(value);
	}

	public static class Extensions
	{
		public static int get_length(System.Array array) => array.Length;
	}
}
