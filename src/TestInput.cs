/*
 * Each frame writes the axis value and button state read under the same virtual input name into a
 * UI text.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TestInput : MonoBehaviour {

    public Text inputName;

    private EventSystem _eventSystem;

    void Awake () {
        _eventSystem = FindObjectOfType<EventSystem>();
    }

    // Use this for initialization
    void Start () {
        
    }
    
    // Update is called once per frame
    void Update () {
        inputName.text = "Axis: " + Input.GetAxis (GameUI.P2HorizontalVirtualAxisName) + "\nButton:" + Input.GetButton(GameUI.P2HorizontalVirtualAxisName);
    }
}
