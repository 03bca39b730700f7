/*
 * Every 0.1 seconds, fills an Image by staminaParam over staminaMaxParam of the character whose
 * ThirdPersonUserControl is enabled. It caches that ThirdPersonCharacter until a ChangeChar event
 * clears it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;


public class StaminaIndicator : MonoBehaviour {
	
	ThirdPersonCharacter tpc;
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
		tpc = null;
	}


	void Work () {
		if (tpc != null) {
			bar.fillAmount = tpc.staminaParam / tpc.staminaMaxParam;
		} else {
			// The search repeats each tick until a match is found, and if several controls are
			// enabled, the last one found is kept.
			foreach (ThirdPersonUserControl usrCtrl in FindObjectsOfType<ThirdPersonUserControl>()) {
				if (usrCtrl != null && usrCtrl.enabled) {
					tpc = usrCtrl.GetComponent <ThirdPersonCharacter>(); 
				}
			}
		}
		
		
	}
	
}
