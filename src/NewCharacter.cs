/*
 * When the object wakes, ChangeCharacter places the next random character at SpawnChar.
 */
using UnityEngine;

public class NewCharacter : MonoBehaviour
{
    public Transform SpawnChar;

    void Awake()
    {
        ChangeCharacter.Instance.NextRandomChar(SpawnChar);
    }

    void Start()
    {
    }
}
