/*
 * Compares creation time for many objects: J instantiates a prefab, K builds empty GameObjects and
 * adds a component, and the elapsed real time is shown in a UI text. Both paths append to one
 * shared list that ClearScene destroys, so Awake must have created the list first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameobjectTest : MonoBehaviour {
    public GameObject prefab;
    /// <summary>
    /// Keeps every object from either method until ClearScene, so repeated key presses keep
    /// accumulating objects.
    /// </summary>
    private List<GameObject> objects;
    public Text timeText;
    public int amount = 1000;
    void Awake() {
        objects = new List<GameObject>();
    }
    void Update () {
        if (Input.GetKeyDown(KeyCode.J)) {
            CreatePrefabs();
        }
        if (Input.GetKeyDown(KeyCode.K)) {
            CreateGameObjects();
        }
    }

    public void CreatePrefabs() {
        // Real time since startup is unaffected by time scale and measures the whole loop run
        // within this frame.
        float timeBefore = Time.realtimeSinceStartup;
        Debug.Log("Creating prefabs at " + timeBefore);
        for(int i = 0; i < amount; i++) {
            GameObject go = GameObject.Instantiate(prefab, new Vector3(100, 100, 0), Quaternion.identity);
            objects.Add(go);
        }
        float timeAfter = Time.realtimeSinceStartup;
        float timeElapsed = timeAfter - timeBefore;
        Debug.Log("Finished creating prefabs at " + timeAfter);
        Debug.Log("prefabs time: " + timeElapsed);
        timeText.text = "elapsed time: " + timeElapsed;
    }

    public void CreateGameObjects() {
        float timeBefore = Time.realtimeSinceStartup;
        Debug.Log("Creating prefabs at " + timeBefore);
        for(int i = 0; i < amount; i++) {
            GameObject go = new GameObject();
            go.transform.position = new Vector3(100, 100, 0);
            go.AddComponent<GameObjectComponentToAdd>();
            objects.Add(go);
        }
        float timeAfter = Time.realtimeSinceStartup;
        float timeElapsed = timeAfter - timeBefore;
        Debug.Log("Finished creating prefabs at " + timeAfter);
        Debug.Log("gameobjects time: " + timeElapsed);
        timeText.text = "elapsed time: " + timeElapsed;
    }

    public void ClearScene() {
        // The list is copied and emptied first, so it is already clear even though Destroy only
        // takes effect later in the frame.
        GameObject[] toDestroy = objects.ToArray();
        objects.Clear();
        for(int i = 0; i < toDestroy.Length; i++) {
            GameObject.Destroy(toDestroy[i]);
        }
    }
}
