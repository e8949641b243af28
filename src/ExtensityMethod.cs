using System.Collections.Generic;

namespace ExtensityMethodLibrary {

	public static class ExtensityMethod {

		/// <summary>
		/// Removes null entries, destroyed Unity objects included.
		/// </summary>
		public static void ClearNullItem<T>(ref List<T> list){
			list.RemoveAll(x => x == null || (x is UnityEngine.Object o && o == null));
		}
	}
}
