/*
 * Unit tests for the game's helper code on the stub engine: Common's geometry, curves, random
 * picks, input, ray picking, effect slots and animation checks, then GameObjectPool, InputEditor,
 * RSCircle, RageSplineHelper, SceneManager, Property and the inventory scripts. Each test except
 * the Property one starts with Engine.Reset. Tests that change Application.isPlaying,
 * Application.dataPath, the SceneManager semaphore, the scene loader or Property's static settings
 * set them back at their end. Random helpers are checked by counting many draws against tolerance
 * bands.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

public class HelperTests
{
	static Vector3 V(float x, float y, float z = 0) { return new Vector3(x, y, z); }
	/// <summary>
	/// Passes when the two vectors lie within 1e-4 of each other, and shows both on failure.
	/// </summary>
	static void Near(Vector3 want, Vector3 got) { Assert.True((want - got).magnitude < 1e-4f, want + " vs " + got); }

	/// <summary>
	/// Makes a box collider object named Z plus its z, placed at (0, 0, z) with the given tag and
	/// layer; the ray and linecast cases tell the boxes apart by z.
	/// </summary>
	static GameObject Box(float z, string tag, int layer = 0)
	{
		GameObject go = new GameObject("Z" + z) { tag = tag };
		go.AddComponent<BoxCollider>().transform.position = V(0, 0, z);
		go.layer = layer;
		return go;
	}

	[Fact]
	public void CommonGeometryCurvesDiceAndShuffle()
	{
		Engine.Reset();
		// Projecting (1, 5) onto the segment from the origin to (2, 0) drops straight down to (1,
		// 0).
		Near(V(1, 0), Common.PointSegmentPosition(V(1, 5), Vector3.zero, V(2, 0)));
		Vector3 cross = Vector3.one, up = Vector3.zero, fwd = Vector3.zero;
		// The diagonals from the origin to (2, 2) and from (0, 2) to (2, 0) cross at (1, 1), and
		// the crossing comes back with z 0 although one end has z 5.
		Assert.True(Common.CalcIntersectionPoint(Vector3.zero, V(2, 2, 5), V(0, 2), V(2, 0), ref cross) && cross == V(1, 1));
		// The lines y = 0 and y = 1 are parallel, so no crossing is reported.
		Assert.False(Common.CalcIntersectionPoint(Vector3.zero, Vector3.right, Vector3.up, V(1, 1), ref cross));
		// The side tests answer 1 or 0, and a point lying on the line's own direction gets 1 from
		// PointPolySide; PointLineSideFloat gives 2 here, which is (2, 0) crossed with (0, 1): 2·1
		// − 0·0.
		Assert.True(Common.PointPolySide(Vector3.right, Vector3.zero, Vector3.right) == 1 && Common.PointPolySide(Vector3.left, Vector3.zero, Vector3.right) == 0
			&& Common.PointLineSide(Vector3.up, Vector3.zero, Vector3.right) == 1 && Common.PointLineSide(Vector3.down, Vector3.zero, Vector3.right) == 0 && Common.PointLineSideFloat(Vector3.up, Vector3.zero, V(2, 0)) == 2f);
		Near(Vector3.up, Common.GetWorldUpper(V(3, 2), Vector3.zero, Vector3.right));
		Near(Vector3.forward, Common.GetWorldFoward(Vector3.up, Vector3.one, Vector3.right));
		Assert.True(Common.GetCalcUpper(V(4, -3), V(0, 1), false, ref up, ref fwd) && up == Vector3.down && fwd == Vector3.back);

		// The expected (1, 1) is the quadratic Bézier midpoint, weighting the points 0.25, 0.5 and
		// 0.25: x = 0.5 + 0.5 = 1, y = 0.5·2 = 1.
		Near(V(1, 1), Common.Bezier(new[] { Vector3.zero, V(1, 2), V(2, 0) }, 0.5f));
		// With both tangents zero the Hermite blend at t = 0.5 is 3t² − 2t³ = 0.5, so the result
		// is the midpoint of the two ends.
		Near(V(0.5f, 0.5f, 0.5f), Common.Ferguson(Vector3.zero, Vector3.one, Vector3.zero, Vector3.zero, 0.5f));
		Assert.Equal(0.9f, Common.UVAnimation(new Vector2(0, 0.1f), -12f).y, 4);
		Near(V(270, 480, 3), Common.GetScreenPosition(V(1080, 1920, 3), 960));
		Assert.Equal(new Color(1, 0, 0.2f, 1).ToString(), Common.GetColor(255, 0, 51).ToString());
		// Traced inside out: z + 1 gives (1, 2, 4), setting z to 0 gives (1, 2, 0), y + 7 gives
		// (1, 9, 0), and setting x to 7 gives (7, 9, 0).
		Near(V(7, 9, 0), Common.SetTransFormX(Common.AddPositionFormY(Common.SetTransFormZ(Common.AddPositionFormZ(V(1, 2, 3), 1), 0), 7), 7));
		Common.GarbageCollection();

		// Shuffle: always a permutation, each value reaches the first place about equally often.
		int[] firsts = new int[4];
		// Over 4000 shuffles each of the four values should come first about 1000 times; the band
		// of 850 to 1150 allows for chance.
		for (int n = 0; n < 4000; n++)
		{
			int[] a = { 0, 1, 2, 3 };
			Common.ArrayShuffle(ref a);
			firsts[a[0]]++;
			Array.Sort(a);
			Assert.Equal(new[] { 0, 1, 2, 3 }, a);
		}
		foreach (int f in firsts) Assert.InRange(f, 850, 1150);

		// Dice follows the weights, never picks a zero weight, and honours the length.
		int[] weights = { 10, 30, 0, 60 }, counts = new int[4];
		// The weights sum to 100, so 10000 draws expect about 1000, 3000, 0 and 6000 hits.
		for (int n = 0; n < 10000; n++) counts[Common.Dice(weights, -1)]++;
		Assert.True(counts[0] > 850 && counts[0] < 1250 && counts[1] > 2750 && counts[1] < 3250 && counts[2] == 0 && counts[3] > 5700 && counts[3] < 6300);
		Assert.Equal(-1, Common.Dice(weights, 0));
		int ones = 0;
		for (int n = 0; n < 10000; n++) if (Common.Dice(new[] { 1, 3 }, -1) == 0) ones++;
		Assert.InRange(ones, 2250, 2750);
	}

	[Fact]
	public void CommonTouchMouseAndKeyHelpers()
	{
		Engine.Reset();
		Vector3 pos = Vector3.zero;
		Input.SetTouches(new Vector2(100, 200));
		Engine.Step();
		Assert.True(Common.IsButtonPress() && Common.IsButtonDown() && Common.IsButtonLimitPress(0.5f) && Common.IsButtonPress(ref pos) && pos == V(100, 200));
		Assert.False(Common.IsButtonLimitPress(0.1f) || Common.IsButtonDown(ref pos) || Common.IsButtonUp());
		Input.SetTouches(new Vector2(110, 200));
		Engine.Step();
		Assert.True(!Common.IsButtonPress() && Common.IsButtonDown(ref pos) && Common.GetTouchPosition(ref pos) && pos == V(110, 200));
		Input.ClearTouches();
		Engine.Step();
		Assert.True(Common.IsButtonUp());

		Input.SetMouse(V(30, 40), true);
		Engine.Step();
		Assert.True(Common.IsButtonPress(ref pos) && Common.IsButtonLimitPress(0.1f) && pos == V(30, 40));
		Input.SetMouse(V(70, 80), false);
		Engine.Step();
		Assert.True(Common.IsButtonUp() && Common.GetTouchPosition(ref pos) && !Common.IsButtonDown() && pos == V(70, 80));

		// PressKey lasts one step: Escape reads as down on that step and as up on the next.
		Input.PressKey(KeyCode.Escape);
		Engine.Step();
		Assert.True(Common.IsEscapeDown() && !Common.IsEscapeUp());
		Engine.Step();
		Assert.True(Common.IsEscapeUp() && !Common.IsEscapeDown());
	}

	[Fact]
	public void CommonRayPicking()
	{
		Engine.Reset();
		// The camera looks down -z, so the ray meets z 8 first; the smallest tagged z still wins.
		Camera cam = new GameObject("Cam").AddComponent<Camera>();
		cam.transform.position = V(0, 0, 20);
		cam.transform.rotation = Quaternion.Euler(0, 180, 0);
		Box(5, "Pick");
		Box(8, "Pick");
		// The box at z -1 is on layer 8, so a mask of 1 skips it; the box at z 1 is untagged.
		GameObject z2 = Box(2, "Pick"), plain = Box(1, "Untagged"), masked = Box(-1, "Pick", 8);
		Vector3 center = V(540, 960), pos = center;
		// With mask 1 and the tag, the box at z 2 wins over the ones at 5 and 8.
		Assert.Same(z2, Common.RaycastNearObject(cam, center, 100, "Pick", 1));
		Assert.Same(masked, Common.RaycastNearObject(cam, center, 100, "Pick", ~0));
		// An empty tag returns the untagged box at z 1, the smallest z among the layer-0 boxes.
		Assert.Same(plain, Common.RaycastNearObject(cam, center, 100, string.Empty, 1));

		// pos goes in as a screen point and comes back as the hit point; 8.5 is the face of the
		// z-8 box that faces the camera.
		Assert.True(Common.ScreenToRaycast(cam, ref pos, 1) && pos == V(0, 0, 8.5f));
		pos = V(440, 960);
		TouchPhase phase = TouchPhase.Canceled;
		Assert.True(Common.GetRaycastPoint2(cam, 1, ref pos, ref phase, V(100, 0)) && pos == V(0, 0, 8.5f));

		Input.SetTouches(new Vector2(540, 860));
		Engine.Step();
		// The touch at (540, 860) plus the offset (0, 100) lands on the centre ray, and because
		// the touch began this step the phase comes back as Began.
		Assert.True(Common.GetRaycastPoint(cam, ~0, ref pos, ref phase, new Vector2(0, 100)) && phase == TouchPhase.Began && pos == V(0, 0, 8.5f));
		Assert.False(Common.GetRaycastPoint(cam, ~0, ref pos, ref phase, Vector2.zero));

		RaycastHit hit;
		// Going from z -10 toward 20 on layer 0, the first box met is the untagged one at z 1; the
		// layer-8 box at -1 is skipped.
		Assert.True(Common.GetLinecastPoint(1, out hit, V(0, 0, -10), V(0, 0, 20)) && hit.transform.gameObject == plain);
		// Only layer 8 is allowed, and its box lies behind the start at z 0, so nothing is hit.
		Assert.False(Common.GetLinecastPoint(1 << 8, out hit, Vector3.zero, V(0, 0, 20)));
	}

	[Fact]
	public void CommonEffectSlotsAndAnimationHelpers()
	{
		Engine.Reset();
		GameObject fx = Engine.CreatePrefab("Fx", typeof(ParticleEmitter));
		GameObject[] slots = new GameObject[2];
		GameObject made = null, one = null;
		// Each call fills the next empty slot and hands the new object back in made.
		Assert.True(Common.CreateEffect(fx, ref made, ref slots) && Common.CreateEffect(fx, ref made, ref slots) && made == slots[1]);
		Assert.False(Common.CreateEffect(fx, ref made, ref slots) || made != slots[1]);
		Common.SetPauseEffect(true, ref slots);
		Assert.False(slots[0].GetComponent<ParticleEmitter>().enabled || made.GetComponent<ParticleEmitter>().enabled);
		// The release, and the replacement below, are checked after Engine.Step, when the
		// destroyed objects compare equal to null.
		Common.ReleaseEffect(ref slots);
		Assert.True(Common.ReqParticle(fx, ref one, V(1, 2, 3)) && one.transform.position == V(1, 2, 3));
		GameObject old = one;
		Assert.True(Common.ReqParticle(fx, ref one, Vector3.zero));
		Engine.Step();
		Assert.True(slots[0] == null && slots[1] == null && made == null && old == null && one != null);
		GameObject root = new GameObject("Root");
		Assert.Same(root.transform, Common.AddChild(root, fx).transform.parent);

		Animation anim = new GameObject("Anim").AddComponent<Animation>();
		AnimationClip clip = new AnimationClip { length = 0.5f };
		anim.AddClip(clip, "run");
		Assert.True(Common.SetAnimationSettings(ref anim, "run", WrapMode.Once) && clip.wrapMode == WrapMode.Once);
		anim.Play("run");
		// Ten steps fall short of the 0.5-second clip; 35 in all go past it.
		Engine.Step(10);
		Assert.False(Common.IsAnimFinish(anim, "run"));
		Engine.Step(25);
		Assert.True(Common.IsAnimFinish(anim, "run"));
		Assert.True(Common.SetAnimationMode(ref anim, "run", WrapMode.Loop) && clip.wrapMode == WrapMode.Loop);
		anim.Play("run");
		Engine.Step(35);
		// With Loop the clip keeps playing, yet IsAnimFinish still reports true once playback has
		// run past the clip's length.
		Assert.True(anim.isPlaying && Common.IsAnimFinish(anim, "run"));
	}

	[Fact]
	public void GameObjectPoolReusesInstances()
	{
		Engine.Reset();
		GameObjectPool pool = new GameObject("Pool").AddComponent<GameObjectPool>();
		Transform prefab = Engine.CreatePrefab("Bullet").transform, stray = new GameObject("Stray").transform;
		Transform a = pool.GetObject(prefab);
		Assert.True(a != prefab && a.gameObject.activeSelf && a.parent == null);
		pool.ReturnObject(a);
		Assert.True(!a.gameObject.activeSelf && a.parent == pool.transform);
		// A second request for the same prefab hands back the stored instance, not a new clone.
		Assert.True(pool.GetObject(prefab) == a && a.gameObject.activeSelf);
		// An object the pool never made is also accepted, and asking with it as the prefab gives
		// it back.
		pool.ReturnObject(stray);
		Assert.True(!stray.gameObject.activeSelf && stray.parent == pool.transform);
		Assert.True(pool.GetObject(stray) == stray && stray.gameObject.activeSelf);
	}

	[Fact]
	public void InputEditorAppendsLines()
	{
		Engine.Reset();
		string dir = Directory.CreateTempSubdirectory("helper-tests").FullName;
		// write puts InputStream.csv under Application.dataPath, so the test points that at a
		// fresh folder and sets it back to null afterwards.
		Application.dataPath = dir;
		InputEditor editor = new InputEditor();
		editor.write("a,b");
		editor.write("c", false);
		editor.write("d");
		Application.dataPath = null;
		Assert.Equal("a,b" + Environment.NewLine + "cd" + Environment.NewLine, File.ReadAllText(Path.Combine(dir, "InputStream.csv")));
	}

	/// <summary>
	/// Asserts that rs is a four-point circle of radius r: point i is up turned 90·i degrees
	/// counter-clockwise about z; its in handle points clockwise along the tangent with length ain,
	/// and its out handle counter-clockwise with length aout, both relative to the point.
	/// </summary>
	static void Circle(RageSpline rs, float r, float ain, float aout)
	{
		for (int i = 0; i < 4; i++)
		{
			Vector3 dir = Quaternion.Euler(0, 0, 90 * i) * Vector3.up;
			Near(dir * r, rs.GetPosition(i));
			Near(Quaternion.Euler(0, 0, -90) * dir * ain, rs.GetInControlPositionPointSpace(i));
			Near(Quaternion.Euler(0, 0, 90) * dir * aout, rs.GetOutControlPositionPointSpace(i));
		}
	}

	[Fact]
	public void RSCircleAndRageSplineHelperShapeACircle()
	{
		Engine.Reset();
		RSCircle circle = new GameObject("Circle").AddComponent<RSCircle>();
		RageSpline rs = circle.GetComponent<RageSpline>();
		for (int i = 0; i < 4; i++) rs.AddPoint(Vector3.zero, Vector3.zero, Vector3.zero);
		circle.SetCircle(2, 0.5f);
		Near(V(-2, 0), rs.GetPosition(1));
		Circle(rs, 2, 0.5f, 0.5f);
		circle.SetReglerCircle(10);
		Circle(rs, 10, 2, 2);
		circle.SetCircleInOut(1, 0.1f, 0.3f);
		circle.OnDrawGizmos();
		Circle(rs, 1, 0.1f, 0.3f);
		// With isPlaying false, the same call reshapes the spline to radius 1 with handles of 2;
		// isPlaying stays false for the helper below and is restored at the end.
		Application.isPlaying = false;
		circle.OnDrawGizmos();
		Circle(rs, 1, 2, 2);

		GameObject go = new GameObject("Helper");
		RageSpline hs = go.AddComponent<RageSpline>();
		for (int i = 0; i < 4; i++) hs.AddPoint(Vector3.one, Vector3.zero, Vector3.zero);
		RageSplineHelper helper = go.AddComponent<RageSplineHelper>();
		helper.AnchorLength = 1;
		helper.OnDrawGizmos();
		helper.enabled = true;
		helper.OnDrawGizmos();
		// Before Radius is set, neither call refreshes the spline.
		Assert.Equal(0, hs.refreshCount);
		helper.Radius = 3;
		// With Radius 3, the call shapes a radius-3 circle whose handles are AnchorLength long.
		helper.OnDrawGizmos();
		Circle(hs, 3, 1, 1);
		Application.isPlaying = true;
	}

	[Fact]
	public void SceneManagerMergesScenesOnce()
	{
		Engine.Reset();
		// m_Semaphore is static, so it is cleared through reflection before the test and again
		// after it.
		FieldInfo sem = typeof(SceneManager).GetField("m_Semaphore", BindingFlags.Static | BindingFlags.NonPublic);
		sem.SetValue(null, false);
		List<string> loads = new List<string>();
		Engine.SceneLoader = (name, additive) => loads.Add(name + (additive ? "+" : ""));
		Application.loadedLevelName = "Play";
		GameObject[] copies = new GameObject[2];
		for (int i = 0; i < 2; i++)
		{
			copies[i] = new GameObject("SceneManager");
			// The object stays inactive while the component is added and its private m_MergeScene
			// list is filled, and is activated only afterwards.
			copies[i].SetActive(false);
			SceneManager sm = copies[i].AddComponent<SceneManager>();
			typeof(SceneManager).GetField("m_MergeScene", BindingFlags.Instance | BindingFlags.NonPublic)
				.SetValue(sm, new List<string> { "UI", "Play", "Sound" });
			copies[i].SetActive(true);
		}
		Engine.Step();
		Engine.SceneLoader = null;
		sem.SetValue(null, false);
		// UI and Sound are each loaded once, additively, though two managers ask; Play, the loaded
		// level, is not requested, and the second manager's object is destroyed.
		Assert.Equal(new[] { "UI+", "Sound+" }, loads);
		Assert.True(copies[0] != null && copies[1] == null);
	}

	[Fact]
	public void PropertyReleaseSettings()
	{
		string save = Property.SAVE_VERSION, url = Property.ApiUrl;
		bool release = Property.release, log = Property.debugLog;
		Property.release = false;
		Property.SAVE_VERSION = "10000";
		Property.debugLog = true;
		Property.init();
		Assert.True(Property.SaveVersion() == "10000_" && Property.debugLog);
		Property.release = true;
		// In release, SaveVersion no longer follows SAVE_VERSION, debugLog is forced off, and
		// ApiUrl becomes the production URL.
		Property.init();
		Assert.True(Property.SaveVersion() == "9999_" && !Property.debugLog && Property.ApiUrl == Property.PRODUCTION_API_URL);
		Assert.StartsWith("https://", Property.ApiUrl);
		Property.SAVE_VERSION = save;
		Property.ApiUrl = url;
		Property.release = release;
		Property.debugLog = log;
	}

	[Fact]
	public void InventoryScripts()
	{
		Engine.Reset();
		GameObject swordModel = Engine.CreatePrefab("Sword", typeof(MeshRenderer)), axeModel = Engine.CreatePrefab("Axe");
		InvBaseItem sword = new InvBaseItem { id16 = 1, name = "Sword", slot = InvBaseItem.Slot.Weapon, minItemLevel = 5, maxItemLevel = 7, attachment = swordModel };
		new GameObject("Db").AddComponent<InvDatabase>().items.Add(sword);
		new GameObject("Db2").AddComponent<InvDatabase>().databaseID = 1;
		InvDatabase.list[1].items.Add(new InvBaseItem { id16 = 1, name = "Shield", slot = InvBaseItem.Slot.Shield });

		GameObject hero = new GameObject("Hero");
		InvAttachmentPoint hand = new GameObject("Hand").AddComponent<InvAttachmentPoint>();
		hand.transform.parent = hero.transform;
		hand.slot = InvBaseItem.Slot.Weapon;
		// An ID holds the database in its upper 16 bits and id16 in its lower 16: 1 is item 1 of
		// database 0, (1 << 16) | 1 = 65537 is item 1 of database 1, and 99 names no stored item.
		hero.AddComponent<EquipItems>().itemIDs = new[] { 1, (1 << 16) | 1, 99 };
		TextWriter stdout = Console.Out, log = new StringWriter();
		Console.SetOut(log);
		Engine.Step();
		Console.SetOut(stdout);
		Assert.Contains("Can't resolve the item ID of 99", log.ToString());
		// After equipping, EquipItems removes itself and leaves an InvEquipment that holds the
		// items.
		Assert.Null(hero.GetComponent<EquipItems>());
		InvEquipment eq = hero.GetComponent<InvEquipment>();
		InvGameItem worn = eq.GetItem(InvBaseItem.Slot.Weapon);
		Assert.True(worn.id == 1 && worn.baseItem == sword && eq.GetItem(InvBaseItem.Slot.Shield).name.EndsWith("Shield"));
		Assert.True(worn.itemLevel >= 5 && worn.itemLevel <= 7 && worn.quality < InvGameItem.Quality._LastDoNotUse);

		// The attachment point holds one model: the same prefab keeps it, another replaces it.
		GameObject attached = hand.transform.GetChild(0).gameObject;
		Assert.True(attached.name == "Sword(Clone)" && hand.Attach(swordModel) == attached);
		GameObject axe = hand.Attach(axeModel);
		Engine.Step();
		Assert.True(attached == null && axe.transform.parent == hand.transform && hand.transform.childCount == 1);

		eq.Replace(InvBaseItem.Slot.Weapon, null);
		// The click fills the weapon slot, and the sword is the only weapon in either database.
		new GameObject("Random").AddComponent<EquipRandomItem>().equipment = eq;
		GameObject.Find("Random").SendMessage("OnClick");
		InvGameItem held = eq.GetItem(InvBaseItem.Slot.Weapon);
		Assert.Same(sword, held.baseItem);

		UIEquipmentSlot eSlot = new GameObject("ESlot").AddComponent<UIEquipmentSlot>();
		eSlot.label = eSlot.gameObject.AddComponent<UILabel>();
		eSlot.equipment = eq;
		eSlot.slot = InvBaseItem.Slot.Weapon;
		Engine.Step();
		Assert.EndsWith(" Sword", eSlot.label.text);
		eSlot.SendMessage("OnClick");
		Assert.True(UIItemSlot.mDraggedItem == held && eq.GetItem(InvBaseItem.Slot.Weapon) == null);

		UIStorageSlot sSlot = new GameObject("SSlot").AddComponent<UIStorageSlot>();
		UIItemStorage bag = sSlot.storage = new GameObject("Bag").AddComponent<UIItemStorage>();
		sSlot.slot = 2;
		sSlot.SendMessage("OnClick");
		Assert.True(UIItemSlot.mDraggedItem == null && bag.items[2] == held);

		// Slots without equipment or storage are empty and hand the carried item back.
		UIItemSlot.mDraggedItem = held;
		new GameObject("Loose").AddComponent<UIStorageSlot>().SendMessage("OnClick");
		new GameObject("Bare").AddComponent<UIEquipmentSlot>().SendMessage("OnClick");
		Assert.Same(held, UIItemSlot.mDraggedItem);
	}
}
