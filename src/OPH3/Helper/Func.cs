using System;

namespace OPH3.Helper
{
	public static class Func
	{
		/// <summary>
		/// Runs the action with the object as a T; does nothing when it is not one.
		/// </summary>
		public static void CastIfNotNullRun<T>(this object instance, Action<T> action) where T : class
		{
			T cast = instance as T;
			if (cast != null)
				action(cast);
		}
	}
}
