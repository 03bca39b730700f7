/*
 * While an enabled ThirdPersonUserControl is inside the trigger, a coroutine raises a percentage
 * by 3 each second, shows it through the parent BaseQuest's ProgressText and completes the quest
 * at 100. Leaving stops the coroutine and calls DisableWater on an enabled
 * FireExtinguisherController. The percentage is kept, so re-entering resumes from it.
 */
using UnityEngine;
using System.Collections;
using UnityStandardAssets.Characters.ThirdPerson;

public class TriggerBomb : MonoBehaviour {
	Coroutine quenching;
	BaseQuest rootQuest;
	int percentSuccess = 0;
	// Use this for initialization
	void Start () {
		rootQuest = GetComponentInParent<BaseQuest> ();
	
	}
	void OnTriggerEnter (Collider c) {
		if (c.GetComponent<ThirdPersonUserControl> () && c.GetComponent<ThirdPersonUserControl> ().enabled) {
			// Each qualifying entry replaces the earlier counter.
			if (quenching != null)
				StopCoroutine (quenching);
			quenching = StartCoroutine (OnQuenching ());
		}
	}
	IEnumerator OnQuenching () {
		while (true) {
			yield return new WaitForSeconds (1f);
			// From zero this takes 34 ticks: 99 after 33, then 102 is clamped to 100.
			percentSuccess = Mathf.Clamp (percentSuccess + 3, 0, 100);
			rootQuest.ProgressText (percentSuccess.ToString () + " %");
			if (percentSuccess >= 100) 
				GetComponentInParent<BaseQuest> ().Completed (true);
		}
	}
	void OnTriggerExit (Collider c) {
		if (c.GetComponent<ThirdPersonUserControl> () && c.GetComponent<ThirdPersonUserControl> ().enabled) {
			FireExtinguisherController FE = c.GetComponent<FireExtinguisherController> ();
			if (FE && FE.enabled) {
				FE.DisableWater ();
			}
			if (quenching != null)
				StopCoroutine (quenching);
		}
	}
}
