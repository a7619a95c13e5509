using UnityEngine;

public class TermMaker : MonoBehaviour {

	//For exit game
	public GameObject QuitDialog;		//Exit game

	//Object yoked, that have different position
	[Header ("Input")]
	public GameObject PortPart;
	public GameObject LandPart;

	//the same object as QuitDialog, but we need having one in a scene
	private static GameObject _QuitDialog;

	[Header ("Config")]
	//What type does it use?
	public SCENETYPE mySceneType = SCENETYPE.LANDSCAPE;
	//link to term and link
	public static string TermLink= "http://www.sampleapps.example/PrivacyPolicy.php";
	public string myTermLink = "http://www.sampleapps.example/PrivacyPolicy.php";


	void Start()
	{
		//Pass setting to the static;
		TermLink = myTermLink;

		// Keeps the matching layout and destroys the other, so both fields must be assigned.
		switch (mySceneType) {
		case SCENETYPE.PORTABLE:
			PortPart.SetActive(true);
			Destroy(LandPart);
			break;
		case SCENETYPE.LANDSCAPE:
			LandPart.SetActive(true);
			Destroy(PortPart);
			break;
		}
	}

	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape)) 
		{
			showQuitDialog();
		}
	}
	
	public void showQuitDialog()
	{	
		if (_QuitDialog == null) 
		{
			// Created once; a new one appears only after the earlier one has been destroyed.
			_QuitDialog = (GameObject)Instantiate(QuitDialog, QuitDialog.transform.position,QuitDialog.transform.rotation );
		}
	}

	public enum SCENETYPE
	{
		PORTABLE,LANDSCAPE
	}
}
