using UnityEngine;

public class EnablesSuperGun : MonoBehaviour
{
    void Start()
    {
        CharParameters.inst.gameObject.GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonCharacter>().NextWeapon();
    }

    void OnDisable()
    {
    }

    /// <summary>
    /// NextWeapon runs a second time to undo the switch made in Start, so both calls must stay
    /// paired.
    /// </summary>
    void OnDestroy()
    {
        CharParameters.inst.gameObject.GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonCharacter>().NextWeapon();
    }

}
