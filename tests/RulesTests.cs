/*
 * Checks QuadRender mesh building and HiScores persistence directly, without a key script. The
 * assembly attribute below turns off parallel test runs for the whole test assembly, because both
 * files drive shared static state such as PlayerPrefs.Path, Engine.SceneBuilder and the loaded
 * scene.
 */
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RulesTests
{
	[Fact]
	public void QuadRenderWritesEachQuadCentredWithItsUvAndColourAndCollapsesTheRest()
	{
		GameObject go = new GameObject("Particles");
		go.transform.position = new Vector3(10.0f, 0.0f, 0.0f);
		Mesh mesh = new Mesh();
		// A capacity of 3 quads gives 12 vertices and 18 indices.
		QuadRender qr = new QuadRender(3, mesh, true);
		qr.SetTransform(go.transform);
		qr._HeightScale = 2.0f;
		// Positions are local to the transform. x 12 minus the object's 10 gives a centre of 2, so
		// the corners run from 1 to 3 in x and from 2 to 4 in z.
		qr.AddQuad(12.0f, 1.0f, 3.0f, 2.0f, 1.0f, 0.5f, 0.5f, 0.5f, 0.5f, 0.25f, 0.5f, 0.5f, 1.0f, 0.0f, false);
		qr.Render();

		Assert.Equal(XGDKIndexCache.GetIndexTable(18), mesh.triangles);
		Assert.Equal(new Vector3(1.0f, 1.0f, 2.0f), mesh.vertices[0]);
		Assert.Equal(new Vector3(3.0f, 1.0f, 4.0f), mesh.vertices[2]);
		Assert.Equal(new Vector2(0.25f, 0.5f), mesh.uv[0]);
		Assert.Equal(new Vector2(0.5f, 1.0f), mesh.uv[2]);
		Assert.Equal(0.5f, mesh.colors[3].a);
		// Slots left unused in the batch are collapsed to the origin.
		Assert.All(mesh.vertices.Skip(4), v => Assert.Equal(Vector3.zero, v));

		// The next frame starts a new batch; quads past the count are dropped.
		for (int i = 0; i < 5; i++)
		{
			// Five quads are added against a capacity of three, each turned 90 degrees.
			qr.AddQuad(10.0f, 0.0f, 0.0f, 1.0f, 1.0f, 1, 1, 1, 1, 0, 0, 1, 1, 90.0f, false);
		}
		qr.Render();
		Assert.Equal(12, mesh.vertices.Length);
		Assert.True(Vector3.Distance(new Vector3(-1.0f, 0.0f, 0.5f), mesh.vertices[0]) < 1e-4f);
	}

	[Fact]
	public void HiScoresKeepTheTenBestInOrderAcrossAReload()
	{
		PlayerPrefs.Path = Path.GetTempFileName();
		HiScores scores = null;
		// Loading any scene runs this builder, which creates the HiScores component with three
		// rows.
		Engine.SceneBuilder = name =>
		{
			scores = new GameObject("HiScores").AddComponent<HiScores>();
			scores._Rows = Enumerable.Range(0, 3).Select(i => new GameObject("Row").AddComponent<TextMeshProUGUI>()).ToArray();
		};
		Engine.LoadScene("HiScores");
		for (int score = 100; score <= 1200; score += 100)
		{
			scores.UpdateScore(score);
		}
		// Thirteen scores in total: 100, 200 and 300 must fall out of the top ten.
		scores.UpdateScore(650);

		// Assigning the path to itself stands for a reload, so the values below come back from the
		// file.
		PlayerPrefs.Path = PlayerPrefs.Path;
		Assert.Equal(new[] { 1200, 1100, 1000, 900, 800, 700, 650, 600, 500, 400 }, Enumerable.Range(0, 10).Select(i => PlayerPrefs.GetInt("HISCORE" + i)));
		Assert.Equal("1. 1200", scores._Rows[0].text);
	}
}
