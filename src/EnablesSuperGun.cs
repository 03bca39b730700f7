using UnityEngine;

public class EnablesSuperGun : MonoBehaviour
{
    UnityStandardAssets.Characters.ThirdPerson.ThirdPersonCharacter character;

    void Start()
    {
        character = CharParameters.inst.gameObject.GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonCharacter>();
        character.NextWeapon();
    }

    void OnDisable()
    {
    }

    /// <summary>
    /// NextWeapon runs a second time to undo the switch made in Start on the same character, if
    /// it still lives, so both calls must stay paired.
    /// </summary>
    void OnDestroy()
    {
        if (character)
            character.NextWeapon();
    }

}
