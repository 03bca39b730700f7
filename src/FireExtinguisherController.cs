using UnityEngine;

public class FireExtinguisherController : MonoBehaviour
{
    public GameObject water;

    public void DisableWater()
    {
        water.SetActive(false);
    }
}
