// Stands in for UnityScript.Lang.Extensions, UnityScript's extension properties (the .length of built-in arrays).
namespace UnityScript.Lang
{
	public static class Extensions
	{
		public static int get_length(System.Array a) => a.Length;
	}
}
