using UnityEngine;

// The encyclopaedia's controller, written from its callers: MoreInfoConstructor (through
// mainControlScript) scrolls the more-info text only while moreInfoOn is true.
[System.Serializable]
public class EncyclopaediaConstructor : MonoBehaviour
{
	// The level opens on the more-info page.
	public bool moreInfoOn = true;
}
