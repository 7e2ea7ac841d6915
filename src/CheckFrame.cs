/*
 * Counts Update calls and, once a second, turns the count into the FPS text that OnGUI draws;
 * Awake also attaches a Console and keeps the object across scene loads.
 */
using UnityEngine;
using System.Collections;

public class CheckFrame : MonoBehaviour {

	private string fps = string.Empty;
	private int nowFrame = 0;

	void Awake()
	{
		gameObject.AddComponent<Console>();
		DontDestroyOnLoad(gameObject);
	}
	// Use this for initialization
	void Start () {
		StartCoroutine( UpdateFrame() );
	}

	IEnumerator UpdateFrame(){
		yield return new WaitForSeconds( 1f );
		fps =  Util.MakeString("FPS : ",nowFrame.ToString());
		nowFrame = 0;
		StartCoroutine( UpdateFrame() );
	}

	// Update is called once per frame
	void Update () {
		nowFrame++;
	}

	void OnGUI(){
		GUI.color = Color.gray;
		GUI.Label( new Rect( 40 , 20 , 100 , 100 ) , fps );
	}
}
