/*
 * Keeps the camera three units behind and one unit above a rigidbody, along its root's forward
 * direction, looking five units ahead. Until a target exists, each physics step searches enabled
 * third-person controls for one to follow.
 */
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityEngine.SceneManagement;

public class CameraFollowChar : MonoBehaviour {	
	public Rigidbody target;
	Transform rootTrans;
	float dist = 3;
	public static CameraFollowChar inst;

	void Awake() {
		inst = this;
		if (target) {
			rootTrans = target.transform.root;
		}
	}
	
	void FixedUpdate () {
		if (target) {
			transform.forward = rootTrans.transform.forward;
			transform.position = target.position - rootTrans.transform.forward * dist + Vector3.up * 1;
			transform.LookAt(target.position + rootTrans.transform.forward * 5);
		} else {
	        foreach (var usrCtrl in FindObjectsOfType<ThirdPersonUserControl>()) {
	        	if (usrCtrl != null && usrCtrl.enabled) {
		            // Takes the second rigidbody under the control, so a control with one or none
		            // is skipped. When several controls qualify, the last one scanned wins.
		            if (usrCtrl.transform.GetComponentsInChildren<Rigidbody>().Length>1)
		                target = usrCtrl.transform.GetComponentsInChildren<Rigidbody>()[1];
	        		if (target) {
						rootTrans = target.transform.root;
					}
	        	}
	        }
		}
	}
}
