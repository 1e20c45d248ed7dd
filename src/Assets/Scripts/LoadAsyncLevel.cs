/*
 * On Awake, points every child button, text and screen placement at the camera tagged UICamera and
 * refreshes them. Nothing happens if no such camera exists. LoadLevel starts an asynchronous scene
 * load by name.
 */
using UnityEngine;

public class LoadAsyncLevel : MonoBehaviour {
	

	void Awake() {
		// Only reposition when the UI camera is there
		if(GameObject.FindGameObjectWithTag("UICamera") == null)
		{
			return;
		}
		
		UIActionBtn[] btns = transform.GetComponentsInChildren<UIActionBtn>();
		SpriteText[] texts = transform.GetComponentsInChildren<SpriteText>();
		EZScreenPlacement[] places = transform.GetComponentsInChildren<EZScreenPlacement>();
		// The same tag lookup as above, so it is not null here.
		Camera uiCamera = GameObject.FindGameObjectWithTag("UICamera").GetComponent<Camera>();
		for(int i=0; i<btns.Length; ++i)
		{
			btns[i].SetCamera(uiCamera);
			btns[i].UpdateCamera();
		}
		for(int i=0; i<texts.Length; ++i)
		{
			texts[i].SetCamera(uiCamera);
			texts[i].UpdateCamera();
		}
		for(int i=0; i<places.Length; ++i)
		{
			places[i].SetCamera(uiCamera);
			places[i].UpdateDependents();
		}
	}
	
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	}

	void LoadLevel(string level)
	{
		Application.LoadLevelAsync(level);
	}
}
