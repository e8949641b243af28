/// <summary>
/// The index of the scene the player picked; the Garage's decorations use the skins made for it.
/// </summary>
public class SceneChanger {

	public static int index;
}
