using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;


public class StaminaIndicator : MonoBehaviour {
	
	ThirdPersonCharacter cl;
	Image rt;
	
	void Awake () {
		rt = GetComponent<Image>();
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
			rt.fillAmount = cl.staminaParam / cl.staminaMaxParam;
		} else {
			// The bar keeps its last fill until an enabled controller is found; with several
			// enabled, the last one wins.
			foreach (ThirdPersonUserControl i in FindObjectsOfType<ThirdPersonUserControl>()) {
				if (i != null && i.enabled) {
					cl = i.GetComponent <ThirdPersonCharacter>(); 
				}
			}
		}
		
		
	}
	
}
