public class CityScene {

	public static void CheckCityScene(){
		// Nothing to set up here: the city's traffic is set up by its TrafficCtrlCenter.
	}
}
