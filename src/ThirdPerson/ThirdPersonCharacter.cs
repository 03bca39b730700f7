using UnityEngine;

namespace UnityStandardAssets.Characters.ThirdPerson
{
    public class ThirdPersonCharacter : MonoBehaviour
    {
        public float m_AnimSpeedMultiplier = 1f;
        public float strangthParam = 1f;
        public float staminaParam = 1f;
        public float staminaMaxParam = 1f;
        public GameObject[] weapons;
        int currentWeapon;

        /// <summary>
        /// Deactivates the current weapon and activates the next, wrapping round.
        /// </summary>
        public void NextWeapon()
        {
            weapons[currentWeapon].SetActive(false);
            currentWeapon = (currentWeapon + 1) % weapons.Length;
            weapons[currentWeapon].SetActive(true);
        }
    }
}
