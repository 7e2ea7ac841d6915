/*
 * Replaces the attached UILabel's text on Awake with GetString's result for that text.
 */
using UnityEngine;

public class ConvertString : MonoBehaviour {

	void Awake(){
		UILabel view = gameObject.GetComponent<UILabel>(); 
		view.text = MonoSingleton<Str>.instance.GetString( view.text );
	}
}
