/*
 * Enables the random-fact panel, then positions and shows the fact text only when reference is 1.
 */
using UnityEngine;

public partial class LoadingConstructor : MonoBehaviour
{
	public virtual void FormatRandomFactTo( int reference)
	{
		GUITextureRandomFactPanel.enabled = true;
		// Other reference values leave the text as it was.
		switch (reference)
		{
			case 1:
			{
				GUITextRandomFact.transform.position = new Vector3(0.255f,0.155f,22f);
				GUITextRandomFact.enabled = true;
				break;
			}
		}
	}

	public virtual void Main()
	{
	}
}
