using UnityEngine;
using System.Collections.Generic;

namespace GameDataEditor {

	/// <summary>
	/// A car's look and stats: paint, wheel texture (Resources "CarTex/{resouce}") and the steer angle
	/// and top speed, which grow by handlAdd and speedAdd per upgrade level.
	/// </summary>
	public class GDECarData {
		public string Key;
		public GDEPaintData nowpaint = new GDEPaintData();
		public GDEWheelData nowwheel = new GDEWheelData();
		public float handl, handlAdd;
		public float speed, speedAdd;
		public int nowLevel;
	}

	public class GDEPaintData {
		public Color paintcolor;
	}

	public class GDEWheelData {
		public string resouce;
	}

	/// <summary>
	/// The cars by key, as returned by Main.GetGameDate().
	/// </summary>
	public class GDEDataDictionary : Dictionary<string, GDECarData> {
		public bool TryGetCustom(string key, out GDECarData data){
			return TryGetValue(key, out data);
		}
	}
}
