/*
 * Routes UI button callbacks and keyboard shortcuts for editing and player controls to scene
 * objects. Start builds gD from a JSON path under the persistent data folder, and the camera and
 * checkpoint buttons read or change it through that object. Each frame, Update first expires the
 * timed use flag, then scans objects tagged "Obj" or "Int" and deletes, scales, rotates or copies
 * those whose dynamicStd component is selected. Other buttons reach "Fader" and "_Manager" by name
 * to fade scenes, save or switch mode, and CreatePick lays out a grid of pick buttons as children
 * of this object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class btnManager : MonoBehaviour {

	dynamicStd dynamicStdScript;

	/// <summary>
	/// Hold the state of the on-screen player buttons as last reported through playerBtnLeft,
	/// playerBtnRight and playerBtnUse.
	/// </summary>
	public bool playerLeft, playerRight, playerUse;
	/// <summary>
	/// Time.time after which Update clears playerUse; it is set one second ahead on each use press.
	/// </summary>
	public float playerUseTime;

	public GameObject finishUiObj;
	public GameObject rateUiObj;

	GameData gD;

	// Use this for initialization
	void Start(){
		// gD is created here, so BtnCam and BtnCheckpoint must not run before Start.
		gD = new GameData(Application.persistentDataPath + "/gD.json");
	}
	
	void Update(){

		// This runs before the key checks, so a use press lasts until release or one second,
		// whichever comes first. For example, if the button is pressed at 4.2 s, playerUse turns
		// false in the first frame after 5.2 s even while the button is still held.
		if(Time.time > playerUseTime){
			playerUse = false;
		}

		if (Input.GetKey ("escape")){
			Application.Quit();
		}

		// Deletion covers both the "Obj" and "Int" tags. Each tagged object must carry a
		// dynamicStd component, or the cast yields null and reading selected throws.
		if(Input.GetKeyDown("d")){
			Debug.Log("Deleting...");
			GameObject[] savedObj = GameObject.FindGameObjectsWithTag("Obj");
			for(int i = 0; i < savedObj.Length; i++){
				dynamicStd dynamicStdScript = (dynamicStd)savedObj[i].GetComponent(typeof(dynamicStd));
				if(dynamicStdScript.selected){
					dynamicStdScript.Delete();
				}
			}

			GameObject[] savedInt = GameObject.FindGameObjectsWithTag("Int");
			for(int j = 0; j < savedInt.Length; j++){
				dynamicStd dynamicStdScript = (dynamicStd)savedInt[j].GetComponent(typeof(dynamicStd));
				if(dynamicStdScript.selected){
					dynamicStdScript.Delete();
				}
			}

		}

		// The four scale keys and the reset key act only on selected "Obj" objects, never "Int"
		// ones, and pass Scale a fixed string command.
		if(Input.GetKeyDown(";")){
			Debug.Log("Scale Y up");
			GameObject[] saved = GameObject.FindGameObjectsWithTag("Obj");
			for(int i = 0; i < saved.Length; i++){
				dynamicStd dynamicStdScript = (dynamicStd)saved[i].GetComponent(typeof(dynamicStd));
				if(dynamicStdScript.selected){
					dynamicStdScript.Scale("yUp");
				}
			}
		}

		if(Input.GetKeyDown("/")){
			Debug.Log("Scale Y down");
			GameObject[] saved = GameObject.FindGameObjectsWithTag("Obj");
			for(int i = 0; i < saved.Length; i++){
				dynamicStd dynamicStdScript = (dynamicStd)saved[i].GetComponent(typeof(dynamicStd));
				if(dynamicStdScript.selected){
					dynamicStdScript.Scale("yDown");
				}
			}
		}

		if(Input.GetKeyDown(".")){
			Debug.Log("Scale X up");
			GameObject[] saved = GameObject.FindGameObjectsWithTag("Obj");
			for(int i = 0; i < saved.Length; i++){
				dynamicStd dynamicStdScript = (dynamicStd)saved[i].GetComponent(typeof(dynamicStd));
				if(dynamicStdScript.selected){
					dynamicStdScript.Scale("xUp");
				}
			}
		}

		if(Input.GetKeyDown(",")){
			Debug.Log("Scale X down");
			GameObject[] saved = GameObject.FindGameObjectsWithTag("Obj");
			for(int i = 0; i < saved.Length; i++){
				dynamicStd dynamicStdScript = (dynamicStd)saved[i].GetComponent(typeof(dynamicStd));
				if(dynamicStdScript.selected){
					dynamicStdScript.Scale("xDown");
				}
			}
		}


		if(Input.GetKeyDown("'")){
			Debug.Log("Scale reset");
			GameObject[] saved = GameObject.FindGameObjectsWithTag("Obj");
			for(int i = 0; i < saved.Length; i++){
				dynamicStd dynamicStdScript = (dynamicStd)saved[i].GetComponent(typeof(dynamicStd));
				if(dynamicStdScript.selected){
					dynamicStdScript.Scale("reset");
				}
			}
		}

		// Copies each selected "Obj". The prefab is loaded from Resources by the first four
		// characters of the component's object name, so names shorter than four characters throw.
		// Each copy appears at the camera's x and y with z 0 and takes the rotation of masterObj.
		// Afterwards the level is saved and the manager reset, even when nothing was selected.
		if(Input.GetKeyDown("m")){
			GameObject[] savedMult = GameObject.FindGameObjectsWithTag("Obj");
			for(int i = 0; i < savedMult.Length; i++){
				dynamicStd dynamicStdScript = (dynamicStd)savedMult[i].GetComponent(typeof(dynamicStd));
				if(dynamicStdScript.selected){
					print("mult " + dynamicStdScript.masterObj.name);
					GameObject gameCamera = GameObject.Find("GameCamera");
					Vector3 gameCameraPosition = gameCamera.transform.position;
					Quaternion rotation = dynamicStdScript.masterObj.transform.rotation;
					Instantiate(Resources.Load(dynamicStdScript.name.Substring(0,4)), new Vector3(gameCameraPosition.x, gameCameraPosition.y, 0), rotation);
    			}
			}
			GameObject temp = GameObject.Find("_Manager");
			gameManager gM = (gameManager)temp.GetComponent(typeof(gameManager));
			gM.LvlSave ();
			gM.Reset ();
		}

		// Each press passes 45 degrees to Rotate for every selected "Obj" and "Int" object.
		if(Input.GetKeyDown("r")){

			GameObject[] saved = GameObject.FindGameObjectsWithTag("Obj");
			for(int i = 0; i < saved.Length; i++){
				dynamicStd dynamicStdScript = (dynamicStd)saved[i].GetComponent(typeof(dynamicStd));
				if(dynamicStdScript.selected){
					dynamicStdScript.Rotate(45.0f);
				}
			}

			GameObject[] saved2 = GameObject.FindGameObjectsWithTag("Int");
			for(int i = 0; i < saved2.Length; i++){
				dynamicStd dynamicStdScript = (dynamicStd)saved2[i].GetComponent(typeof(dynamicStd));
				if(dynamicStdScript.selected){
					dynamicStdScript.Rotate(45.0f);
				}
			}
		}
	}

	/// <summary>
	/// Scene changes go through the object named "Fader", whose FadeOut receives a command string
	/// and 0.05.
	/// </summary>
	public void BtnMenu(){
		GameObject temp = GameObject.Find("Fader");
		Fader fadeScript = (Fader) temp.GetComponent(typeof(Fader));
		fadeScript.FadeOut("menu", 0.05f);
	}

	/// <summary>
	/// Flips the boolean returned by getCam and writes it back with setCam.
	/// </summary>
	public void BtnCam(){
		bool cameraState = gD.getCam();
		if(cameraState){
			gD.setCam(false);
		}else{
			gD.setCam(true);
		}
	}

	public void BtnRestart(){
		GameObject temp = GameObject.Find("Fader");
		Fader fadeScript = (Fader) temp.GetComponent(typeof(Fader));
		fadeScript.FadeOut("restart", 0.05f);
	}

	public void BtnRate(){
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.games.puzzlePro");
	}

	public void BtnWalkthrough(){
		Application.OpenURL("http://www.game.example/solutions");
	}

	/// <summary>
	/// Unlike BtnRestart, this calls resetSaveState before starting the same "restart" fade.
	/// </summary>
	public void BtnCheckpoint(){
		gD.resetSaveState();
		GameObject temp = GameObject.Find("Fader");
		Fader fadeScript = (Fader) temp.GetComponent(typeof(Fader));
		fadeScript.FadeOut("restart", 0.05f);
	}

	public void FinishShare(){
		Application.OpenURL("https://www.facebook.com/sharer.php?u=http://www.game.example/PASSED-THE-TEST.jpg");
	}

	/// <summary>
	/// activeInHierarchy is false while a parent is inactive, so in that case the toggle sets the
	/// panel active rather than hiding it.
	/// </summary>
	public void ToggleFinish(){
		if(finishUiObj.activeInHierarchy){
			finishUiObj.SetActive(false);	
		}else{
			finishUiObj.SetActive(true);
		}
	}

	public void ToggleRate(){
		if(rateUiObj.activeInHierarchy){
			rateUiObj.SetActive(false);	
		}else{
			rateUiObj.SetActive(true);
		}
	}

	/// <summary>
	/// Switches mode on the "_Manager" gameManager and then resets it; both calls need that object
	/// to exist in the scene.
	/// </summary>
	public void BtnEditor() {
		GameObject temp = GameObject.Find("_Manager");
		gameManager gM = (gameManager) temp.GetComponent(typeof(gameManager));
		gM.ToggleMode ();
		gM.Reset ();
	}

	public void BtnPick() {
		CreatePick ();
	}

	public void BtnSave() {
		GameObject temp = GameObject.Find("_Manager");
		gameManager gM = (gameManager) temp.GetComponent(typeof(gameManager));
		gM.LvlSave ();
	}

	/*
	 * Player button functions 
	 */
	public void playerBtnLeft(bool state){
		playerLeft = state;
	}

	public void playerBtnRight(bool state){
		playerRight = state;
	}

	/// <summary>
	/// Only a press sets the deadline. A release just clears the flag, and Update clears it anyway
	/// once the deadline passes.
	/// </summary>
	public void playerBtnUse(bool state){
		playerUse = state;
		if(state){
			playerUseTime = Time.time + 1.0f;
		}
	}

	// Editor select tools
	public void CreatePick() {
		// Lays out six rows of pick buttons 65 units apart, from y 200 down to -125. In each row X
		// starts at -670 and grows by 62 before each button, so buttons sit at -608, -546 and
		// onward, and the 17th is at 384. Labels and names share a prefix and a three-digit
		// number: counts 1 to 9 give "A001" to "A009", and counts 10 to 17 give "A010" to "A017".
		int X = - 670;
		int Y = 200;
		int Max = 17;
		int count = 0;
		GameObject[] Objs = new GameObject[30];
		for (int i = 0; i < Max; i++) {
			X = X + 62;
			count++;
			Objs[i] = Instantiate(Resources.Load("pickBtn"), new Vector3(X, Y, 0), Quaternion.identity) as GameObject;
			// Passing false keeps the spawn position as a local position under this object instead
			// of converting it from world space.
			Objs[i].transform.SetParent(this.transform, false);
			if (count > 9) {
				Objs[i].GetComponentInChildren<Text>().text = "A0" + count;
				Objs[i].name = "A0" + count;
			} else {
				Objs[i].GetComponentInChildren<Text>().text = "A00" + count;
				Objs[i].name = "A00" + count;
			}
		}
				
		X = - 670;
		Y = 135;
		Max = 17;
		count = 0;
		for (int i = 0; i < Max; i++) {
			X = X + 62;
			count++;
			Objs[i] = Instantiate(Resources.Load("pickBtn"), new Vector3(X, Y, 0), Quaternion.identity) as GameObject;
			Objs[i].transform.SetParent(this.transform, false);
			if (count > 9) {
				Objs[i].GetComponentInChildren<Text>().text = "W0" + count;
				Objs[i].name = "W0" + count;
			} else {
				Objs[i].GetComponentInChildren<Text>().text = "W00" + count;
				Objs[i].name = "W00" + count;
			}
		}

		// This short row starts count at 20, so it continues the W series with W021, W022 and
		// W023.
		X = - 670;
		Y = 70;
		Max = 3;
		count = 20;
		for (int i = 0; i < Max; i++) {
			X = X + 62;
			count++;
			Objs[i] = Instantiate(Resources.Load("pickBtn"), new Vector3(X, Y, 0), Quaternion.identity) as GameObject;
			Objs[i].transform.SetParent(this.transform, false);
			if (count > 9) {
				Objs[i].GetComponentInChildren<Text>().text = "W0" + count;
				Objs[i].name = "W0" + count;
			} else {
				Objs[i].GetComponentInChildren<Text>().text = "W00" + count;
				Objs[i].name = "W00" + count;
			}
		}

		X = - 670;
		Y = 5;
		Max = 15;
		count = 0;
		for (int i = 0; i < Max; i++) {
			X = X + 62;
			count++;
			Objs[i] = Instantiate(Resources.Load("pickBtn"), new Vector3(X, Y, 0), Quaternion.identity) as GameObject;
			Objs[i].transform.SetParent(this.transform, false);
			if (count > 9) {
				Objs[i].GetComponentInChildren<Text>().text = "X0" + count;
				Objs[i].name = "X0" + count;
			} else {
				Objs[i].GetComponentInChildren<Text>().text = "X00" + count;
				Objs[i].name = "X00" + count;
			}
		}

		X = - 670;
		Y = -60;
		Max = 5;
		count = 0;
		for (int i = 0; i < Max; i++) {
			X = X + 62;
			count++;
			Objs[i] = Instantiate(Resources.Load("pickBtn"), new Vector3(X, Y, 0), Quaternion.identity) as GameObject;
			Objs[i].transform.SetParent(this.transform, false);
			if (count > 9) {
				Objs[i].GetComponentInChildren<Text>().text = "M0" + count;
				Objs[i].name = "M0" + count;
			} else {
				Objs[i].GetComponentInChildren<Text>().text = "M00" + count;
				Objs[i].name = "M00" + count;
			}
		}
	
		// This is the widest row: 20 buttons, the last at x 570.
		X = - 670;
		Y = -125;
		Max = 20;
		count = 0;
		for (int i = 0; i < Max; i++) {
			X = X + 62;
			count++;
			Objs[i] = Instantiate(Resources.Load("pickBtn"), new Vector3(X, Y, 0), Quaternion.identity) as GameObject;
			Objs[i].transform.SetParent(this.transform, false);
			if (count > 9) {
				Objs[i].GetComponentInChildren<Text>().text = "S0" + count;
				Objs[i].name = "S0" + count;
			} else {
				Objs[i].GetComponentInChildren<Text>().text = "S00" + count;
				Objs[i].name = "S00" + count;
			}
		}
					

	}


	/// <summary>
	/// Removes every object tagged "PickButtons". Destroy completes at the end of the frame, so the
	/// buttons still exist for the rest of this frame.
	/// </summary>
	public void RemovePick() {
		GameObject[] buttons = GameObject.FindGameObjectsWithTag("PickButtons");  

		for (int i = 0; i < buttons.Length; i++) {  
			Destroy(buttons[i]);  
		} 
	}
}
