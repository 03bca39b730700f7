/*
 * Destroys this game object on start if the current character equals idChar.
 */
using UnityEngine;

public class SearchQuest_ILovekill : MonoBehaviour {
	public string idChar;
	// Use this for initialization
	void Start () {
		if (SelectCharacter.Instance.CurrentCharacter == idChar) {
			Destroy (gameObject);
		}
	}
}
