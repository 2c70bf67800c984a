using UnityEngine;

public class pickBtn : MonoBehaviour {

	// The picker button's call: adds the object whose code is this button's name at the camera,
	// as key m does, then saves, reloads the level and closes the picker.
	public void Pick() {
		GameObject gameCamera = GameObject.Find("GameCamera");
		Vector3 gameCameraPosition = gameCamera.transform.position;
		Instantiate(Resources.Load(name), new Vector3(gameCameraPosition.x, gameCameraPosition.y, 0), Quaternion.identity);

		GameObject temp = GameObject.Find("_Manager");
		gameManager gM = (gameManager)temp.GetComponent(typeof(gameManager));
		gM.LvlSave ();
		gM.Reset ();

		GameObject canvas = GameObject.Find("GameCanvas");
		btnManager bM = (btnManager)canvas.GetComponent(typeof(btnManager));
		bM.RemovePick ();
	}
}
