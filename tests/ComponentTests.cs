/*
 * Exercises small scene components one at a time: each test builds a bare GameObject, adds the
 * component, advances time through the host and reads the resulting state. One test instead plays
 * a level through the menu and checks what the reset key restores. EngineHost switches the current
 * camera and marks prefabs, while Scenes builds child objects and fills components.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.Water;
using Xunit;

public class ComponentTests : GameTest
{
	[Fact]
	public void RotateObjectTurnsAboutItsUpAxis ()
	{
		RotateObject spinner = new GameObject ("Spinner").AddComponent<RotateObject> ();
		Run ("wait 2");
		// After 2 s the local y angle reads 310 degrees, because Euler angles come back wrapped
		// into 0–360. x staying 0 shows the turn is only about the up axis.
		Assert.Equal (310f, spinner.transform.localEulerAngles.y, 1);
		Assert.Equal (0f, spinner.transform.localEulerAngles.x, 3);
	}

	[Fact]
	public void ColorPickerFollowsItsSliders ()
	{
		ColorPickerBySliders picker = Scenes.Fill (new GameObject ("Picker").AddComponent<ColorPickerBySliders> ());
		picker.redSlider.value = 0.2f;
		picker.greenSlider.value = 0.4f;
		picker.blueSlider.value = 0.6f;
		// One frame lets the picker read its sliders. Alpha is left at 1.
		Run ("wait 0.02");
		Assert.Equal (new Color (0.2f, 0.4f, 0.6f, 1), picker.color);
	}

	[Fact]
	public void ResetKeyReloadsTheOpenLevel ()
	{
		// Collecting a coin first makes the reset visible: the extra rewards go back to 0 and
		// Level1 again holds two coin colliders.
		Run ("wait 3/click Play/wait 2/level 1/wait 2/click Play/wait 3/click Ok/trigger Coin");
		LevelManager before = LevelManager.Instance;
		Run ("key R/wait 0.1");
		Assert.Equal ("Theme1", SceneManager.GetActiveScene ().name);
		Assert.Equal (2, SceneManager.GetActiveScene ().buildIndex);
		// The old LevelManager compares false through Unity's destroyed-object check, so the
		// reload replaced it.
		Assert.False (before);
		Assert.True (LevelManager.Instance._Levels [0].activeSelf);
		Assert.Equal (0, UIHandler.Instance.iTotalExtraRewards);
		Assert.Equal (2, Find<Transform> ("Level1").GetComponentsInChildren<Collider> ().Count (c => c.CompareTag ("Coin")));
	}

	[Theory]
	[InlineData (true)]
	[InlineData (false)]
	public void WaterTileHandsEachRenderingCameraToItsReflectionAndWater (bool hasParent)
	{
		GameObject water = new GameObject ("Water");
		PlanarReflection reflection = water.AddComponent<PlanarReflection> ();
		WaterBase waterBase = water.AddComponent<WaterBase> ();
		WaterTile tile = (hasParent ? Scenes.Obj ("Tile", water.transform) : water).AddComponent<WaterTile> ();
		Camera camera = new GameObject ("Camera").AddComponent<Camera> ();
		Run ("wait 0.02");
		// The camera must be current before OnWillRenderObject is sent. The tile then hands the
		// camera and its own transform to both water components, whether they sit on its object or
		// on its parent.
		EngineHost.SetCurrentCamera (camera);
		tile.SendMessage ("OnWillRenderObject");
		Assert.Same (tile.transform, reflection.tile);
		Assert.Same (camera, reflection.renderingCamera);
		Assert.Same (tile.transform, waterBase.tile);
		Assert.Same (camera, waterBase.renderingCamera);
	}

	[Theory]
	[InlineData (7, 100)]
	[InlineData (6, 6)]
	public void SolverIterationCountIsRaisedOnlyFromSeven (int before, int after)
	{
		Physics.defaultSolverIterations = before;
		new GameObject ("Physics").AddComponent<SetSolverIterationCount> ().SendMessage ("OnValidate");
		Assert.Equal (after, Physics.defaultSolverIterations);
	}

	[Fact]
	public void UVMappingReadsTheStartOffsetOfItsRenderersMaterial ()
	{
		GameObject river = new GameObject ("River");
		Material material = river.AddComponent<Renderer> ().material;
		material.SetTextureOffset ("_MainTex", new Vector2 (0.25f, 0.5f));
		UVMapping mapping = river.AddComponent<UVMapping> ();
		Run ("wait 0.02");
		Assert.Same (material, mapping._Material);
		// Val is private and read by reflection, so renaming it makes GetField return null and
		// this line throw.
		Vector2 offset = (Vector2)typeof (UVMapping).GetField ("Val", BindingFlags.Instance | BindingFlags.NonPublic).GetValue (mapping);
		Assert.Equal (new Vector2 (0.25f, 0.5f), offset);
	}

	[Fact]
	public void EndPointSetsOffOneFireworkPerBlastPoint ()
	{
		// Three blast points at x = 0, 1, 2 each get a firework, one every 0.1 s starting at once.
		// The last one lands at (2,0,0).
		EndPointScript end = Scenes.Fill (new GameObject ("End").AddComponent<EndPointScript> (), null, "blastobj");
		end._FireWorksPrefab = new GameObject ("Firework");
		EngineHost.MakePrefab (end._FireWorksPrefab);
		for (int i = 0; i < 3; i++)
			Scenes.Obj ("Blast" + i, end.blastobj).transform.position = new Vector3 (i, 0, 0);
		end.StartCoroutine (end.waitforblast ());
		System.Func<int> fireworks = () => Object.FindObjectsOfType<Transform> ().Count (t => t.name == "Firework(Clone)");
		Assert.Equal (1, fireworks ());
		Run ("wait 0.1");
		Assert.Equal (2, fireworks ());
		Run ("wait 0.1");
		Assert.Equal (3, fireworks ());
		Assert.Equal (new Vector3 (2, 0, 0), Object.FindObjectsOfType<Transform> ().Last (t => t.name == "Firework(Clone)").position);
		// At 2.05 s only the first firework, aged 2.05, has gone. At 2.25 s all three have gone,
		// so each lives between 1.95 and 2.05 s.
		Run ("wait 1.85");
		Assert.Equal (2, fireworks ());
		Run ("wait 0.2");
		Assert.Equal (0, fireworks ());
	}
}
