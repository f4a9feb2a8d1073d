/*
 * Keeps this object alive across level loads, then destroys it on a selection or encyclopaedia
 * level, or after a click once the level named by the "LoadLevel" pref has loaded.
 */
using System.Collections;

[System.Serializable]
public class DestroyAfterLoad : UnityEngine.MonoBehaviour
{
	public bool isReady;
	
	public virtual void Start()
	{
		UnityEngine.Object.DontDestroyOnLoad(((UnityEngine.Component) this).gameObject);
	}
	
	public virtual void Update()
	{
		// isReady is set further down, so a click only counts from the frame after the target
		// level is seen.
		if (UnityEngine.Input.GetMouseButtonDown(0) && this.isReady)
		{
			this.StartCoroutine_Auto(this.DestroyTime());
		}
		if (UnityEngine.Application.loadedLevelName == "GunSelection4" || UnityEngine.Application.loadedLevelName == "Encyclopaedia")
		{
			UnityEngine.Object.Destroy(((UnityEngine.Component) this).gameObject);
		}
		if (UnityEngine.Application.loadedLevelName == UnityEngine.PlayerPrefs.GetString("LoadLevel"))
		{
			this.isReady = true;
		}
	}
	
	public virtual IEnumerator DestroyTime()
	{
		if ((UnityEngine.AudioSource) ((UnityEngine.Component) this).GetComponent(typeof(UnityEngine.AudioSource)) != (UnityEngine.Object) null)
		{
			((UnityEngine.Component) this).audio.Play();
		}
		// The short wait lets the sound start playing before the object and its AudioSource are
		// destroyed.
		yield return new UnityEngine.WaitForSeconds(0.1f);
		UnityEngine.Object.Destroy(((UnityEngine.Component) this).gameObject);
	}
}
