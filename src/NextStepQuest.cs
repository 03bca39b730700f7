/*
 * Calls FireManQuestController.SavePeopleStep when a collider that has an enabled
 * ThirdPersonUserControl enters this trigger.
 */
using UnityEngine;

public class NextStepQuest : MonoBehaviour
{
    void OnTriggerEnter(Collider c)
    {
        // Colliders that lack the component, or have it disabled, are ignored.
        if (c.GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonUserControl>()
            && c.GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonUserControl>().enabled)
        {
            FireManQuestController.Instance.SavePeopleStep();
        }
    }
    void OnTriggerExit(Collider c)
    {
    }
}
