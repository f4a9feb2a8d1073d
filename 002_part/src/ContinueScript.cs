/*
 * Fades this object's GUITexture in and out by starting a looping coroutine that sets its alpha
 * every frame, once a level other than "Loading" has finished loading.
 */
using System.Collections;

[System.Serializable]
public class ContinueScript : UnityEngine.MonoBehaviour
{
	public bool isFlashing;
	public UnityEngine.GUITexture thisGUITexture;
	public float timeRef;
	
	public virtual void Start()
	{
		this.thisGUITexture = ((UnityEngine.Component) this).guiTexture;
	}
	
	public virtual void Update()
	{
		// && binds before ||, so both branches need isFlashing false, which lets the coroutine
		// start only once.
		if (UnityEngine.Application.loadedLevelName != "Loading" && !UnityEngine.Application.isLoadingLevel && !this.isFlashing || UnityEngine.Application.loadedLevelName == "GunSelection4" && !this.isFlashing)
		{
			this.isFlashing = true;
			this.StartCoroutine_Auto(this.FlashTexture());
		}
	}
	
	public virtual IEnumerator FlashTexture()
	{
		((UnityEngine.Behaviour) this.thisGUITexture).enabled = true;
		for (; ; )
		{
			// Alpha swings between 0 and 0.5: at timeRef 0, cos is 1, giving (1 + 1) / 4 = 0.5.
			float alpha = (UnityEngine.Mathf.Cos(this.timeRef * 4) + 1) / 4;
			UnityEngine.Color color = this.thisGUITexture.color;
			color.a = alpha;
			this.thisGUITexture.color = color;
			yield return null;
			this.timeRef += UnityEngine.Time.deltaTime;
		}
	}
}
