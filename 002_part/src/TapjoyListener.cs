using UnityEngine;

/// <summary>
/// Holds the offer wall's tap points as coins: the rack asks TapjoyAndroid.getTapPoints and reads
/// coins after a short wait.
/// </summary>
[System.Serializable]
public class TapjoyListener : MonoBehaviour
{
	public int coins;

	public void OnEnable()
	{
		TapjoyAndroid.getTapPointsSucceededEvent += getTapPointsSucceededEvent;
	}

	public void OnDisable()
	{
		TapjoyAndroid.getTapPointsSucceededEvent -= getTapPointsSucceededEvent;
	}

	void getTapPointsSucceededEvent(int points)
	{
		coins = points;
	}
}
