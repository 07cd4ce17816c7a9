// Stand-in for UnityScript's runtime (UnityScript.Lang): member access by name, handed on to Boo's RuntimeServices.
using Boo.Lang.Runtime;

namespace UnityScript.Lang
{
	public static class UnityRuntimeServices
	{
		public static object GetProperty(object target, string name) { return RuntimeServices.GetProperty(target, name); }
	}
}
