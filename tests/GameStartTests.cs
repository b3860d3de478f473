/*
 * Checks that MainMenu moves to another scene after a few frames, and tests a Bezier key curve.
 * Curve builds four keys at times 0 to 3 and calls InitKeys before any evaluation.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class GameStartTests : World
{
	[Fact]
	public void MainMenuLoadsSceneFiveKeepingLocalization()
	{
		AddLocalization();
		MainMenu menu = new GameObject("MainMenu").AddComponent<MainMenu>();
		Frames(3);
		Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);

		Frames(3);
		Assert.Equal(5, SceneManager.GetActiveScene().buildIndex);
		Assert.True(Localization.i);
		// The menu object was destroyed with the old scene, and Localization survives the load.
		Assert.False(menu);
	}

	static MegaBezVector3KeyControl Curve()
	{
		MegaBezVector3KeyControl curve = new MegaBezVector3KeyControl { Times = new float[] { 0, 1, 2, 3 } };
		curve.Keys = new[] { new Vector3(0, 0, 0), new Vector3(1, 2, 3), new Vector3(2, 0, 0), new Vector3(4, 4, 4) }
			.Select(v => new MegaBezVector3Key { val = v }).ToArray();
		// Both Times and Keys must be set before InitKeys.
		curve.InitKeys();
		return curve;
	}

	[Fact]
	public void BezierCurveGivesKeysBetweenAndBeyondThem()
	{
		MegaBezVector3KeyControl curve = Curve();
		Assert.Equal(new Vector3(1, 2, 3), curve.GetVector3(1));
		// With flat tangents each segment eases from one key to the next: halfway at its middle.
		Assert.Equal(new Vector3(3, 2, 2), curve.GetVector3(2.5f));
		// Halfway through the first segment: half of (1,2,3).
		Assert.Equal(new Vector3(0.5f, 1, 1.5f), curve.GetVector3(0.5f));
		// Times before the first key or after the last one clamp to the end keys.
		Assert.Equal(new Vector3(0, 0, 0), curve.GetVector3(-1));
		Assert.Equal(new Vector3(4, 4, 4), curve.GetVector3(9));
	}

	[Fact]
	public void ScaleMoveAndRotateChangeTheCurve()
	{
		MegaBezVector3KeyControl curve = Curve();
		curve.Scale(2);
		Assert.Equal(new Vector3(2, 4, 6), curve.GetVector3(1));
		Assert.Equal(new Vector3(1, 2, 3), curve.GetVector3(0.5f));
		curve.Scale(new Vector3(1, 0.5f, 2));
		// Per-axis scaling of the doubled key: (2,4,6) × (1,0.5,2) = (2,2,12).
		Assert.Equal(new Vector3(2, 2, 12), curve.GetVector3(1));
		curve.Move(new Vector3(1, 1, 1));
		Assert.Equal(new Vector3(3, 3, 13), curve.GetVector3(1));

		// A quarter turn about z: (x, y) becomes (-y, x).
		curve = Curve();
		curve.Rotate(new Matrix4x4 { m01 = -1, m10 = 1, m22 = 1, m33 = 1 });
		// Key (1,2,3) maps to (-2,1,3).
		Assert.Equal(new Vector3(-2, 1, 3), curve.GetVector3(1));
		Assert.Equal(new Vector3(-1, 0.5f, 1.5f), curve.GetVector3(0.5f));
	}
}
