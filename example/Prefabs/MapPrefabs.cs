/*
 * Registers one prefab builder per map id through EngineHost.Prefab, and these builders run when
 * the engine builds the prefab. A builder lays out each line's nodes, copies the same points into
 * a DOTweenPath driven by its Director, and puts the tower points on Buttons through Point. Every
 * x coordinate is multiplied by side, so an odd id is the even layout flipped left to right.
 */
using DG.Tweening;
using Gameplay.Map;
using UnityEngine;
using UnityEngine.UI;

// The map prefabs of the playable missions (Constant.PrefabPath.Map(id), id 0..13): two lines from the gates to the
// base (mirrored on odd maps), the tower points, the main tower point and a Director running along each line.
public static class MapPrefabs
{
	public const int Playable = 14;

	/// <summary>
	/// Flat x, y pairs, so six nodes per line running from x -9.5 to 9.5. The second line starts
	/// lower, at (-9.5, -3), and joins the first at (-4, 0).
	/// </summary>
	static readonly float[][] Lines =
	{
		new[] { -9.5f, 2.5f, -4, 2.5f, -4, 0, 2, 0, 2, -2.5f, 9.5f, -2.5f },
		new[] { -9.5f, -3, -6, -3, -4, 0, 2, 0, 2, -2.5f, 9.5f, -2.5f },
	};

	public static readonly Vector2[] Points = { new Vector2(-5.5f, 1.2f), new Vector2(-2.5f, 1.3f), new Vector2(0.5f, 1.3f),
		new Vector2(0.5f, -1.5f), new Vector2(3.5f, -1.2f), new Vector2(5.5f, -1.2f), new Vector2(-5.5f, -1.5f) };

	public static readonly Vector2 MainPoint = new Vector2(6.5f, -0.5f);

	public static void Register()
	{
		for (int id = 0; id < Playable; id++)
		{
			float side = id % 2 == 0 ? 1 : -1;
			EngineHost.Prefab(Constant.PrefabPath.Map(id), go =>
			{
				go.tag = "map";
				MapController map = Host.Add<MapController>(go);
				map.listDirector = new Director[Lines.Length];
				for (int l = 0; l < Lines.Length; l++)
				{
					LineController line = Host.Add<LineController>(Host.Go("Line" + l, go.transform));
					DOTweenPath path = Host.Add<DOTweenPath>(Host.Go("Director" + l, go.transform));
					// Nodes are named by pair index (Node0 to Node5), and each node's world
					// position is also added as a path waypoint, so the Director follows the line
					// exactly.
					for (int n = 0; n < Lines[l].Length; n += 2)
					{
						GameObject node = Host.Go("Node" + n / 2, line.transform);
						node.transform.position = new Vector3(Lines[l][n] * side, Lines[l][n + 1], 0);
						line.listNode.Add(node);
						path.wps.Add(node.transform.position);
					}
					// The Director object starts on the first waypoint and takes 4 seconds for the
					// whole path.
					path.transform.position = path.wps[0];
					path.duration = 4f;
					Director d = map.listDirector[l] = Host.Add<Director>(path.gameObject);
					d.myPath = path;
					d.t = Host.Add<TrailRenderer>(path.gameObject);
					// When the tween ends, the Director's OnComplete runs.
					path.onComplete.AddListener(d.OnComplete);
					map.ListLine.Add(line);
				}
				// Points are named from 1, TowerPoint1 to TowerPoint7, and their x is mirrored
				// like the lines.
				for (int i = 0; i < Points.Length; i++)
					Point<TowerPointController>("TowerPoint" + (i + 1), go.transform, Points[i].x * side, Points[i].y);
				Point<MainTowerPoint>("MainTowerPoint", go.transform, MainPoint.x * side, MainPoint.y);
			});
		}
	}

	// A tower point: its world-space canvas with the button that opens the options, the build progress bar and effect.
	static void Point<T>(string name, Transform map, float x, float y) where T : TowerPointController
	{
		Button b = Host.Button(name, map, null, x, y);
		GameObject go = b.gameObject;
		T p = Host.Add<T>(go);
		p.myCanvas = Host.Add<Canvas>(go);
		p.myCanvas.renderMode = RenderMode.WorldSpace;
		p.myRectTransform = go.GetComponent<RectTransform>();
		p.myAnim = Host.Add<Animator>(go);
		// Ui places in world space, so the bar and its child fill both sit 0.6 above the point,
		// even though Progress is parented to the bar.
		p.progressBar = Host.Add<Image>(Host.Ui("ProgressBar", go.transform, x, y + 0.6f));
		p.progress = Host.Add<Image>(Host.Ui("Progress", p.progressBar.transform, x, y + 0.6f));
		GameObject effect = Host.Go("Effect", go.transform);
		p.effect = Host.Add<Animator>(effect);
		// Hidden until the point's own code turns it on.
		effect.SetActive(false);
		b.onClick.AddListener(p.OnMouseClick);
	}
}
