using UnityEngine;

public class OpenURLOnTerm : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	void OnMouseDown()
	{
		// Uses the static link, which TermMaker sets from its inspector field in Start.
		Application.OpenURL (TermMaker.TermLink);
	}
}
