/*
 * Switches between two scene cameras with the P key, and loads a named scene on request.
 */
using UnityEngine;

public class IF_ArenaController : MonoBehaviour 
{
	public GameObject cameraOver;
	public GameObject cameraBack;

	//========================================================================================================================
	// Use this for initialization
	private void Start () 
	{}
	
	//========================================================================================================================
	// Update is called once per frame
	private void Update () 
	{
		if(Input.GetKeyDown(KeyCode.P))
		{
			// The next state depends only on cameraOver: if it is inactive it is turned on and
			// cameraBack off, otherwise the reverse.
			if(cameraOver.activeSelf == false)
			{
				cameraOver.SetActive(true);
				cameraBack.SetActive(false);
			}
			else
			{
				cameraOver.SetActive(false);
				cameraBack.SetActive(true);
			}
		}
	}
	
	//========================================================================================================================

	public void LoadScene(string sceneName)
	{
		// The named scene replaces the current one and must be included in the build settings.
		Application.LoadLevel(sceneName);
	}
}
