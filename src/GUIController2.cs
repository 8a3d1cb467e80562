using UnityEngine;

/**
 * Holds the car the player chose; raltelinMouseOrbit reads CarType from the one on /ConnectionGUI.
 */
[System.Serializable]
public class GUIController2 : MonoBehaviour {
	public string CarType = "";
}
