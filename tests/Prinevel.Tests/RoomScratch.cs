using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

// временный: прогон команд из файла и вывод состояния помещения
public class RoomScratch
{
	readonly ITestOutputHelper output;
	public RoomScratch(ITestOutputHelper _output) { output = _output; }

	public static string Dump(Links links)
	{
		StringBuilder sb = new StringBuilder();
		RoomCreator rc = links.roomCreator;
		sb.AppendLine($"state={links.general.currentState} mode={rc.roomMode} created={rc.roomCreated} drawed={rc.roomDrawed} onDrawRoom={links.guiManager.onDrawRoom} addDoor={links.guiManager.onAddDoor} addWin={links.guiManager.onAddWindow} selStd={rc.selectedStandartRoom} h={rc.wallsHeight}");
		foreach (Point p in rc.roomPoints) sb.AppendLine($" point {p.name} {p.transform.position} prevW={(p.prevWall ? p.prevWall.name : "-")} nextW={(p.nextWall ? p.nextWall.name : "-")} off={p.offsetPrev:f3}/{p.offsetNext:f3}");
		foreach (Wall w in rc.GetWalls(GetWallsMode.AllPlusMini))
		{
			sb.AppendLine($" wall {w.name} pos={w.transform.position} ey={w.transform.eulerAngles.y:f1} scale={w.transform.localScale} len={w.GetWallLength_base():f3} h={w.GetWallHeight_base():f3} or={w.wallOrientation} mir={w.isMirror} order={w.wallOrder} doors={w.doors.Count} wins={w.windows.Count} hollows={w.hollows.Count} tiles={w.tiles.Count} layer={LayerMask.LayerToName(w.gameObject.layer)} size='{(w.wallSize ? w.wallSize.sizeText : "")}' gui={(w.wallSize ? w.wallSize.guiSizeRect.ToString() : "")} mesh={w.GetComponent<MeshFilter>()?.sharedMesh?.name}");
			foreach (Item d in w.doors) sb.AppendLine($"   door pos={d.doorPosition} w={d.doorWidth} h={d.doorHeight} size='{d.doorSize?.sizeText}' gui={d.doorSize?.guiSizeRect}");
			foreach (Item d in w.windows) sb.AppendLine($"   window pos={d.windowPosition} w={d.windowWidth} h={d.windowHeight} b={d.windowBottomLevel} size='{d.windowSize?.sizeText}'");
		}
		if (rc.floor) { Mesh m = rc.floor.wall_tr.GetComponent<MeshFilter>().sharedMesh; sb.AppendLine($" floor v={string.Join(" ", m.vertices.Select(v => v.ToString()))} uv={string.Join(" ", m.uv.Select(v => v.ToString()))} tris={m.triangles.Length} scale={rc.floor.transform.localScale}"); }
		foreach (Item i in rc.items) sb.AppendLine($" item {i.name} type={i.roomItem_01.roomItemType} pos={i.transform.position} ey={i.transform.eulerAngles.y:f1} w1={(i.alignWall_01 ? i.alignWall_01.name : "-")} w2={(i.alignWall_02 ? i.alignWall_02.name : "-")} pt={(i.alignPoint ? i.alignPoint.name : "-")} mini={i.miniWalls.Count}");
		Camera c = links.cameraManager.camera_in;
		sb.AppendLine($" camera pos={c.transform.position} rot={c.transform.eulerAngles} ortho={c.orthographic} size={c.orthographicSize} fov={c.fieldOfView} rect={c.pixelRect}");
		Camera cw = links.cameraManager.camera_wall;
		sb.AppendLine($" camera_wall pos={cw.transform.position} rot={cw.transform.eulerAngles} ortho={cw.orthographic} size={cw.orthographicSize} selWall={(links.layouter.selectedWall ? links.layouter.selectedWall.name : "-")} editWall={links.guiManager.onShowEditWallLayoutWindow}");
		return sb.ToString();
	}

	[Fact]
	public void Run()
	{
		string file = "/tmp/rj/scratch.txt";
		if (!File.Exists(file)) return;
		Links links = TestProgram.StartLaid();
		TestProgram.Run("click \"Метрическая\"", "frames 5");
		StringWriter sw = new StringWriter();
		TextWriter old = Console.Out;
		Console.SetOut(sw);
		try
		{
			foreach (string line in File.ReadAllLines(file))
			{
				if (line.StartsWith("dump")) { sw.WriteLine(Dump(links)); continue; }
				if (line.Trim() == "" || line.StartsWith("#")) continue;
				sw.WriteLine("> " + line);
				TestProgram.Run(line);
			}
		}
		catch (Exception e) { sw.WriteLine(e.ToString()); }
		finally { Console.SetOut(old); File.WriteAllText("/tmp/rj/scratch.out", sw.ToString()); }
	}
}
