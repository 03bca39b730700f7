using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;

public class LifeIndicator : MonoBehaviour {

	CharLife cl;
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
			// Max_health is scaled by 100, so Max_health 2 and lifes 100 give a half-filled bar.
			rt.fillAmount = cl.lifes / (CharParameters.inst.Max_health * 100f);
		} else {
			foreach (ThirdPersonUserControl i in FindObjectsOfType<ThirdPersonUserControl>()) {
				if (i != null && i.enabled) {
					cl = i.GetComponent <CharLife>(); 
				}
			}
		}


	}

}
