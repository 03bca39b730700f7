/*
 * Rewards an entering, enabled ThirdPersonUserControl by setting InventarAk47 to 1 if zero, adding
 * 10000 to InventarPatronsVintovka and completing the parent BaseQuest.
 */
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;

public class TriggerAddShotgun : MonoBehaviour {
	void OnTriggerEnter (Collider c) {
		if (c.GetComponent<ThirdPersonUserControl> () && c.GetComponent<ThirdPersonUserControl> ().enabled) {
			if (CharParameters.inst.InventarAk47 == 0)
				CharParameters.inst.InventarAk47 = 1;
			// This repeats on every qualifying entry.
			CharParameters.inst.InventarPatronsVintovka = CharParameters.inst.InventarPatronsVintovka + 10000;
			GetComponentInParent<BaseQuest> ().Completed (true);
		}
	}
	void OnTriggerExit (Collider c) {
	}
}
