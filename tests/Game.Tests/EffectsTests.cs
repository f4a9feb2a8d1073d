using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Projectiles and effects: the muzzle flash from a gun's fire, explosions, spent cases, loops and timers, on objects that carry them as the scene would.</summary>
public class EffectsTests
{
	static GameObject Thing(string name, Vector3 at, params Type[] components)
	{
		GameObject go = new GameObject(name, components);
		go.transform.position = at;
		return go;
	}

	static Vector2 Offset(Component c) { return c.GetComponent<Renderer>().material.GetTextureOffset("_MainTex"); }

	[Theory]
	[InlineData(false, 5)]
	[InlineData(true, 15)]
	public void FiringStepsTheMuzzleFlashThroughItsCellsThenHidesIt(bool slowMo, int cellsAfterThePress)
	{
		Play.Run("tap GUIControlFire\nframes 30\n" + (slowMo ? "tap GUISettingsButton\nframes 60\ntap slowMoGUI\nframes 2\ntap background\nframes 60" : ""), level: "AK47");
		AK47Constructor gun = Levels.Scripts.OfType<AK47Constructor>().Single();
		Assert.False(gun.newMuzzleFlash.active);
		gun.chambered = true; // the slide pulled back
		Play.Continue("tap GUIControlFire");
		List<Vector2> shown = new List<Vector2> { Offset(gun.newMuzzleAnimationScript) };
		while (gun.newMuzzleFlash.active && shown.Count < 40)
		{
			Play.Continue("frames 1");
			shown.Add(Offset(gun.newMuzzleAnimationScript));
		}
		Assert.Same(gun.newMuzzleFlash, gun.newMuzzleAnimationScript.gameObject);
		Assert.Equal(cellsAfterThePress, shown.Distinct().Count());
		Assert.Equal(new Vector2(0.25f, 0.75f), shown[0]); // the second cell: the press showed the first
		Assert.False(gun.newMuzzleFlash.active);
	}
}
