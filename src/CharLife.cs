using UnityEngine;

public class CharLife : MonoBehaviour
{
    public float lifes;
}
