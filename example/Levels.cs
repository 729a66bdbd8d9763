// The prefabs that the game loads from Resources: the levels lev_1 to lev_21 and the plane.
// Each level lies along +z ahead of the plane's start at the origin: the pickup dock, the rings in a
// line at flying height, then the exit dock.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Distances in world units along +z from the plane's start. The rings sit at z = 40 + 15 × i,
	/// so the six rings are at 40, 55, 70, 85, 100 and 115. The last ring is 45 units before the
	/// exit dock at 160.
	/// </summary>
	public const float PickupZ = 15, FirstRingZ = 40, RingSpacing = 15, RingHeight = 3, ExitZ = 160;
	public const int RingCount = 6;

	/// <summary>
	/// Levels 1 to 20 come out identical, because the number is only checked against 21. Level 21
	/// gets water, the two docks and ten islands, and returns before any passengers, rings, buoy,
	/// fire, grass or analytics zones are added.
	/// </summary>
	static GameObject Level(int level)
	{
		GameObject root = new GameObject("lev_" + level);
		root.AddComponent<LevelScript>();
		root.AddComponent<DeleteTestStuff>();
		Transform t = root.transform;

		// The water is centred at z 80 and is 220 long, so it spans z −30 to 190. That covers the
		// start and the exit at 160. Its 0.1 thickness centred at −0.05 puts the top surface at y
		// 0.
		GameObject water = Mesh("water", t, new Vector3(0, -0.05f, 80), new Vector3(60, 0.1f, 220));
		water.AddComponent<MovingWater>().SelfMaterial = water.renderer.material;

		GameObject pickup = Dock("pickup", t, PickupZ, false);
		// Level 21 moves the exit to z 60 instead of ExitZ.
		GameObject exit = Dock("exit", t, level == 21 ? 60 : ExitZ, true);

		if (level == 21)
		{
			string[] islands = { "island_a_crescent", "island_b_horseshoe", "island_c_lighthouse", "island_d_volcanoes", "island_e_lakeside", "island_f_starfish", "island_g_seahorse", "island_h_rocky", "island_i_wifi", "island_j_lonelyisland" };
			for (int i = 0; i < islands.Length; i++)
			{
				// The islands alternate sides: even indices at x −30 and odd ones at x 30, 20
				// apart in z. For example, i = 0 is at (−30, 0, 0) and i = 9 is at (30, 0, 180).
				Mesh(islands[i], t, new Vector3(i % 2 == 0 ? -30 : 30, 0, 20 * i), new Vector3(8, 1, 8));
			}
			return root;
		}

		for (int i = 0; i < 2; i++)
		{
			// The two passengers stand at (−3, 0.3, 15) and (−3.6, 0.3, 14.4). That is just left
			// of the pickup dock, whose 4-wide box covers x −2 to 2.
			GameObject passenger = Mesh("passenger" + i, t, new Vector3(-3 - i * 0.6f, 0.3f, PickupZ - i * 0.6f), new Vector3(0.2f, 0.5f, 0.2f));
			passenger.AddComponent<Animation>();
			passenger.AddComponent<Passenger>().walkScale = 3;
		}

		for (int i = 0; i < RingCount; i++)
		{
			// Each ring sits on the centre line at RingHeight, with its 5×5×1 trigger box facing
			// the flight direction. BodyTrigger on the plane calls planeContact when it enters.
			GameObject ring = Obj("ring" + i, t, new Vector3(0, RingHeight, FirstRingZ + RingSpacing * i));
			ring.AddComponent<BoxCollider>().isTrigger = true;
			ring.GetComponent<BoxCollider>().size = new Vector3(5, 5, 1);
			LoopScript loop = ring.AddComponent<LoopScript>();
			loop.id = i;
			// Only ring 5, the sixth, is flagged as last.
			loop.isLast = i == RingCount - 1;
			// The inner (4×4) and outer (5×5) meshes are children of the ring. The inner_glow has
			// scale one under the inner mesh, so it takes on the inner mesh's size.
			loop.innerRing = Mesh("inner", ring.transform, Vector3.zero, new Vector3(4, 4, 0.2f));
			Mesh("inner_glow", loop.innerRing.transform, Vector3.zero, Vector3.one);
			loop.outerRing = Mesh("outer", ring.transform, Vector3.zero, new Vector3(5, 5, 0.2f));
		}

		// a buoy the radar shows as a landmark
		GameObject buoy = Obj("buoy", t, new Vector3(6, 0, 100));
		// The buoy carries a LoopScript flagged as a beacon but gets no collider, so the plane's
		// trigger callbacks never see it.
		LoopScript buoyLoop = buoy.AddComponent<LoopScript>();
		buoyLoop.isBeacon = true;
		buoyLoop.innerRing = Mesh("buoy_light", buoy.transform, Vector3.zero, Vector3.one);
		buoyLoop.innerRing.AddComponent<ParticleSystem>();

		GameObject fire = Mesh("fire", t, new Vector3(12, 0, 70), Vector3.one);
		fire.AddComponent<ParticleSystem>();
		fire.AddComponent<Fire>();

		// an island with grass and billboard trees
		Mesh("island", t, new Vector3(-12, 0, 30), new Vector3(8, 1, 8));
		GameObject grass = Obj("grass", t, new Vector3(-12, 0.5f, 30));
		grass.AddComponent<ParticleEmitter>();
		grass.AddComponent<ParticleRenderer>();
		FastGrass fastGrass = grass.AddComponent<FastGrass>();
		// The count matches the six positions added below.
		fastGrass.packedGrassCount = 6;
		for (int i = 0; i < 6; i++)
		{
			// x runs from −14 to −10 in steps of 0.8, and z cycles through 28, 29.5 and 31. This
			// places the tufts around the island centre at (−12, 30).
			fastGrass.xPositions.Add(-14 + i * 0.8f);
			fastGrass.yPositions.Add(0.5f);
			fastGrass.zPositions.Add(28 + (i % 3) * 1.5f);
		}
		for (int i = 0; i < 2; i++)
		{
			// The trees stand at x −10 and −13. Each is 3 high and centred at y 1.5, so its base
			// is at y 0.
			GameObject tree = Mesh("tree" + i, t, new Vector3(-10 - i * 3, 1.5f, 32), new Vector3(1, 3, 1));
			T4MBillBObjSC billboard = tree.AddComponent<T4MBillBObjSC>();
			billboard.Render = tree.renderer;
			billboard.Transf = tree.transform;
		}

		// analytics zones: behind the start, and where the rings begin
		ForceAnalytics wrongWay = Zone("wrong_way", t, new Vector3(0, 0, -12), new Vector3(30, 4, 2)).AddComponent<ForceAnalytics>();
		wrongWay.LogString = "Went the wrong way";
		wrongWay.triggerMessage = true;
		// This zone is centred 8 units before the first ring, at z 32. It is 10 high and centred
		// at y 5, so it spans y 0 to 10 across a 30-wide band.
		ForceAnalytics rings = Zone("rings_start", t, new Vector3(0, 5, FirstRingZ - 8), new Vector3(30, 10, 1)).AddComponent<ForceAnalytics>();
		rings.LogString = "Reached the rings";
		rings.checkNoPassengers = true;
		rings.logLevel = true;
		// The hint object sits at the level origin and is pointed at the pickup dock's transform.
		Obj("passenger_zone", t, Vector3.zero).AddComponent<RemovePassengerHint>().PassengerZone = pickup.transform;
		return root;
	}

	/// <summary>
	/// An invisible trigger volume: no mesh, just a box collider of the given size.
	/// </summary>
	static GameObject Zone(string name, Transform parent, Vector3 position, Vector3 size)
	{
		GameObject zone = Obj(name, parent, position);
		BoxCollider box = zone.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = size;
		return zone;
	}

	/// <summary>A pickup or exit area: a trigger box whose mesh hides in play, with two beacons.</summary>
	static GameObject Dock(string name, Transform parent, float z, bool isExit)
	{
		// The box collider is 4×2×4 at scale one. The beacons at x ±2.5 stand just outside its ±2
		// edges, and each is 2 high and centred at y 1.
		GameObject dock = Mesh(name, parent, new Vector3(0, 0, z), Vector3.one);
		BoxCollider box = dock.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = new Vector3(4, 2, 4);
		dock.AddComponent<HideMesh>();
		BoardingTriggers area = dock.AddComponent<BoardingTriggers>();
		area.isExit = isExit;
		area.beacons = new GameObject[] {
			Mesh(name + "_beacon_left", dock.transform, new Vector3(-2.5f, 1, 0), new Vector3(0.3f, 2, 0.3f)),
			Mesh(name + "_beacon_right", dock.transform, new Vector3(2.5f, 1, 0), new Vector3(0.3f, 2, 0.3f)) };
		return dock;
	}

	/// <summary>
	/// The plane is built at scale 0.1, so its 10×5×20 collider and fuselage are 1×0.5×2 in world
	/// units. The door point at local (−6, 3, 0) ends up 0.6 to the side and 0.3 up.
	/// </summary>
	static GameObject Plane()
	{
		GameObject plane = new GameObject("plane_707");
		plane.layer = 8;
		plane.transform.localScale = Vector3.one * 0.1f;
		plane.AddComponent<BoxCollider>().size = new Vector3(10, 5, 20);
		Motorcycle_Controller controller = plane.AddComponent<Motorcycle_Controller>();
		// The same Rigidbody is both added to the plane and handed to the controller.
		controller.body = plane.AddComponent<Rigidbody>();
		controller.body.angularDrag = 5;
		controller.jetiTarget = Obj("door", plane.transform, new Vector3(-6, 3, 0));
		// BodyTrigger on the plane is what receives trigger contacts with rings and docks.
		plane.AddComponent<BodyTrigger>();
		Mesh("fuselage", plane.transform, Vector3.zero, new Vector3(10, 5, 20));
		return plane;
	}
}
