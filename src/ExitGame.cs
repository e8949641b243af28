/*
 * Handles an exit dialog. Yes quits the application, No closes the dialog object, and the
 * more-games button opens that page and then closes the dialog.
 */
using UnityEngine;

public class ExitGame : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	public bool moreGamesPublisherPageFlag = false;
	
	public void Yes () {
		Application.Quit();
		Debug.Log("Application.Quit ();");
	}
	
	public void No () {
		Destroy( this.gameObject );
	}
	
	public void ShowMoreGame () {
		MoreGameButton.OpenMoreGames(false,"Exit Game");
		Destroy( this.gameObject );
	}
}
