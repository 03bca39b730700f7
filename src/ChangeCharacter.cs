/*
 * Spawns the character chosen in SelectCharacter and later swaps it for another one. On Start it
 * keeps the first instance as a static singleton, removes the MeshRenderers from itself and its
 * child transforms, and spawns at SpawnChar. Both spawn methods record the list index, clear the
 * camera target, pass the index to SetCharID and raise ChangeChar. NextRandomChar destroys the
 * current instance, so it relies on a spawn having happened first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.Cameras;

public class ChangeCharacter : MonoBehaviour
{
    private Transform currentCharTransform;
    public Transform SpawnChar;
    public List<GameObject> Chars = new List<GameObject>();
    private List<Transform> spawnPoints = new List<Transform>();
    private int index = -1;
    public static ChangeCharacter Instance;
    public static event Action ChangeChar;
	void Start ()
	{
	    if (Instance == null)
	        Instance = this;
	    if (this.GetComponent<MeshRenderer>() != null)
	        Destroy(this.GetComponent<MeshRenderer>());
        spawnPoints.AddRange(GetComponentsInChildren<Transform>());
        // GetComponentsInChildren also returns this object's own transform, so removing it leaves
        // only the child spawn points.
        spawnPoints.Remove(this.transform);
        foreach (var spawnPoint in spawnPoints)
        {
            if (spawnPoint.GetComponent<MeshRenderer>() != null)
                Destroy(spawnPoint.GetComponent<MeshRenderer>());
        }
        NextChar();
	}
	

    public void NextChar()
    {
        var p = SelectCharacter.Instance.GetCurrentChar();
        currentCharTransform = Instantiate(p.prefab, SpawnChar.transform.position, SpawnChar.rotation);
        index = SelectCharacter.Instance.characters.IndexOf(p);
	    CameraFollowChar.inst.target = null;
        MainCharacter.StaticParams.SetCharID(index);
	    if (ChangeChar != null)
	    {
	        ChangeChar();
	    }
    }

    public void NextRandomChar(Transform newTransform)
    {
        var p = SelectCharacter.Instance.GetCurrentChar();
	    // The integer Range excludes its upper bound, so the offset is 1 to Count-1 and never
	    // lands back on the current character. With Count 4, current index 2 and offset 3, the
	    // result is (2+3)%4 = 1.
	    var i = UnityEngine.Random.Range(0, SelectCharacter.Instance.characters.Count - 1) + 1;
        i = (SelectCharacter.Instance.characters.FindIndex(c => p.id == c.id) + i) % SelectCharacter.Instance.characters.Count;
	    p = SelectCharacter.Instance.characters[i];
	    SelectCharacter.Instance.CurrentCharacter = p.id;
        Destroy(currentCharTransform.gameObject);
        currentCharTransform = Instantiate(p.prefab, newTransform.position, newTransform.rotation);
        index = i;
        CameraFollowChar.inst.target = null;
        MainCharacter.StaticParams.SetCharID(index);
        if (ChangeChar != null)
        {
            ChangeChar();
        }
    }

	// Update is called once per frame
	void Update () {
	}
}
