using UnityEngine;

namespace UnityStandardAssets.Characters.ThirdPerson
{
    /// <summary>
    /// Marks the character the player controls.
    /// </summary>
    public class ThirdPersonUserControl : MonoBehaviour
    {
    }
}
