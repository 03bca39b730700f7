/*
 * Every 0.1 seconds, sets an Image's fill from the life of the character whose
 * ThirdPersonUserControl is enabled. It caches that CharLife until a ChangeChar event clears it,
 * which forces a new search.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;

public class LifeIndicator : MonoBehaviour {

	CharLife cl;
	Image bar;

	void Awake () {
		bar = GetComponent<Image>();
		InvokeRepeating ("Work",0f,0.1f);
		ChangeCharacter.ChangeChar += ChangeCharacter_ChangeChar;
	}

	void OnDestroy () {
		ChangeCharacter.ChangeChar -= ChangeCharacter_ChangeChar;
	}

	void ChangeCharacter_ChangeChar ()
	{
		cl = null;
	}

	void Work () {
		if (cl != null) {
			// For example, lifes 150 with Max_health 3 gives 150 / 300 = 0.5.
			bar.fillAmount = cl.lifes / (CharParameters.inst.Max_health * 100f);
		} else {
			foreach (ThirdPersonUserControl usrCtrl in FindObjectsOfType<ThirdPersonUserControl>()) {
				if (usrCtrl != null && usrCtrl.enabled) {
					cl = usrCtrl.GetComponent <CharLife>(); 
				}
			}
		}


	}

}
