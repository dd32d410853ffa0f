/*
 * Lays out parallel lanes of road pieces and obstacles ahead of the camera as the player runs, and
 * reuses every piece through object pools. Each pooled kind has three lists: all holds every
 * instance created, available holds idle ones parked behind the start, and using holds placed
 * ones. While the game state is "Scene", Update calls GenerateRoads once lane 0's write cursor
 * comes near the camera. GenerateRoads then adds segments until that cursor is far enough ahead,
 * or until it reaches the level's destination. Each segment picks a spacing, places one or two
 * obstacles, extends the other lanes by the same spacing and records the used lanes. Awake must
 * run before Init, and obstacleTypeList, which Awake creates empty, must hold entries before any
 * segment is generated.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoadManager : MonoBehaviour
{
	//+------------------------+
	//| CONSTANTS              |
	//+------------------------+

	private const int GAP 			= 1;
	/// <summary>
	/// Obstacle type codes stored in obstacleTypeList and matched in GenerateObstacle's switch; any
	/// other code reaches the default branch, which places neither an obstacle nor a road on the
	/// chosen lane.
	/// </summary>
	private const int WALL 			= 2;
	private const int MOVING_WALL 	= 3;
	private const int KEY 			= 4;
	private const int NOJUMP 		= 5;
	private const int LANECHANGER 	= 6;

	//+------------------------+
	//| PUBLIC VARIABLES       |
	//+------------------------+

	public Road roadPrefab;
	public GameObject[] destinationPrefabs;
	public Destination[] destinations;
	public Wall wallPrefab;
	public NoJump noJumpPrefab;
	public Key keyPrefab;
	public LaneChanger laneChangerPrefab;

	public float keyShrinkTime;
	public Transform startPosTransform;
	public float startLength;
	public float menuRoadLength;
	public float distanceToStartGenerate;
	public float distanceToStopGenerate;
	/// <summary>
	/// Indexed as laneDistances[laneCount - 2], so entry 0 is the lane spacing for two lanes, entry
	/// 1 for three lanes, and so on.
	/// </summary>
	public float[] laneDistances;
	public float laneWidth;
	/// <summary>
	/// A gap's length is CharacterManager.jumpDistance times this factor.
	/// </summary>
	public float gapByJumpDistance;

	public Mesh[] roadMeshes;
	public Mesh[] destinationMeshes;
	public MeshFilter[] destinationMeshFilters;

	//+------------------------+
	//| STATIC VARIABLES       |
	//+------------------------+

	// lanes
	public static int laneCount = 1;

	// objects
	public static List<Road> allRoads;
	/// <summary>
	/// A piece is taken from available[0] when one is idle; otherwise a new instance is created and
	/// added to both the all list and the using list.
	/// </summary>
	public static List<Road> availableRoads;
	public static List<Road> usingRoads;

	public static List<Wall> allWalls;
	public static List<Wall> availableWalls;
	public static List<Wall> usingWalls;

	public static List<Key> allKeys;
	public static List<Key> availableKeys;
	public static List<Key> usingKeys;

	public static List<NoJump> allNoJumps;
	public static List<NoJump> availableNoJumps;
	public static List<NoJump> usingNoJumps;

	public static List<LaneChanger> allLaneChangers;
	public static List<LaneChanger> availableLaneChangers;
	public static List<LaneChanger> usingLaneChangers;
	

	// ids,details
	public static NoJump currentNoJump;
	public static Key currentKey;
	/// <summary>
	/// Per-lane write cursor: the world point where the next road piece for that lane begins;
	/// GenerateRoad moves it to the head of each piece it places.
	/// </summary>
	public static Vector3[] currentPoses;
	/// <summary>
	/// Last road piece placed in each lane; GenerateLastRoads stretches these pieces to the
	/// destination.
	/// </summary>
	public static Road[] currentRoads;
	/// <summary>
	/// Set when the lanes have been closed at the destination; it stops generation until Init
	/// clears it.
	/// </summary>
	public static bool finishGenerating;

	public static Wall currentWall;

	public static LaneChanger currentLaneChanger;
	/// <summary>
	/// Lanes read when choosing a second obstacle after a lane changer; this class never assigns
	/// them.
	/// </summary>
	public static int laneChangerSpike00 , laneChangerSpike01;

	//+------------------------+
	//| SCALAR VARIABLES       |
	//+------------------------+
	
	//scene settings
	public static float maxObstacleDistance, minObstacleDistance, obstacleDistance;
	public static float changeLaneRate;

	public static float doubleObstacleRate;
	// obstacle types
	public static List<int> obstacleTypeList;
	public static int currentObstacleType;
	public static int gapMult 			= 1;
	public static int wallMult 			= 2;
	public static int movingWallMult 	= 3;
	public static int keyMult 			= 4;
	public static int noJumpMult 		= 5;
	public static int laneChangerMult 	= 6;

	// datas
	public static float lastObstacleZ;
	public static float destinationZPos;
	public static int currentObstacleLane;
	public static int currentObstacleLane2;
	/// <summary>
	/// Lanes used by the previous segment's obstacles; -1 means none, as set after Init.
	/// </summary>
	public static int lastObstacleLane;
	public static int lastObstacleLane2;
	public static int currentSkin;
	/// <summary>
	/// True when the current segment's obstacle is a key; SpawnKey already extends every lane, so
	/// AdjustOtherRoads skips its pass.
	/// </summary>
	public static bool keySpawned;
	float len;

	int currentLaneCount;

	//+------------------------+
	//| Unity INHERITED FUNCTIONS  |
	//+------------------------+
	void Awake()
	{	
		//initilize List
		allRoads = new List<Road>();
		availableRoads = new List<Road>();
		usingRoads = new List<Road>();
		allWalls = new List<Wall>();
		availableWalls = new List<Wall>();
		usingWalls = new List<Wall>();
		allKeys = new List<Key>();
		availableKeys = new List<Key>();
		usingKeys = new List<Key>();
		allNoJumps = new List<NoJump>();
		availableNoJumps = new List<NoJump>();
		usingNoJumps = new List<NoJump>();
		allLaneChangers = new List<LaneChanger>(); 		
		availableLaneChangers = new List<LaneChanger>(); 		
		usingLaneChangers = new List<LaneChanger>();

		//initilize obstacle list
		obstacleTypeList = new List<int>();

		// Both arrays are sized by the character count, so the lane count never exceeds the number
		// of rigidbodies.
		currentRoads = new Road[Managers.characterManager.rigidBodies.Length];
		currentPoses = new Vector3[Managers.characterManager.rigidBodies.Length];


		// change destination scale
		for (int i = 0; i < destinationPrefabs.Length; i++)
		{
			// Width and height become laneWidth, and depth is 1.
			destinationPrefabs[i].transform.localScale = (Vector3.right + Vector3.up) * laneWidth + Vector3.forward;
		}

		// GetInt returns 0 for a missing key, so 0 is treated as unset and replaced by the default
		// of two lanes.
		currentLaneCount = PlayerPrefs.GetInt("LaneCount");
		if (currentLaneCount == 0)
		{
			currentLaneCount = 2;
			PlayerPrefs.SetInt("LaneCount", 2);
		}

		currentSkin = PlayerPrefs.GetInt("CurrentSkin");

		ChangeSkin(currentSkin);

		// Menu roads are laid out before Init has run, using the stored lane count rather than
		// laneCount.
		GenerateMenuRoads();
	}

	void Update()
	{
		if (SceneManager.gameState == "Scene" && CharacterManager.isAlive)
		{
			if (!finishGenerating)
			{
				// generate Road based on camera's position
				if ((currentPoses[0] - Camera.main.transform.position).magnitude <= distanceToStartGenerate)
				{
					GenerateRoads();
				}
			}
			
			// Cleanup runs every frame in play, even after generation has finished.
			ScanToCleanUp();
		}
	}

	//+------------------------+
	//| INIT                   |
	//+------------------------+	
	
	public void Init()
	{
		// roads
		availableRoads.Clear();
		usingRoads.Clear();
		for (int i = 0; i < allRoads.Count; i ++)
		{
			allRoads[i].transform.position = Vector3.back * 68f;
			availableRoads.Add(allRoads[i]);
		}

		// walls
		availableWalls.Clear();
		usingWalls.Clear();
		for (int i = 0; i < allWalls.Count; i ++)
		{
			allWalls[i].transform.position = Vector3.back * 86f;
			availableWalls.Add(allWalls[i]);
		}

		// keys
		availableKeys.Clear();
		usingKeys.Clear();		
		for (int i = 0; i < allKeys.Count; i ++)
		{
			allKeys[i].transform.position = Vector3.back * 98f;
			allKeys[i].gameObject.SetActive(false);
			availableKeys.Add(allKeys[i]);
		}

		// No Jumps
		availableNoJumps.Clear();
		usingNoJumps.Clear();		
		for (int i = 0; i < allNoJumps.Count; i ++)
		{
			allNoJumps[i].transform.position = Vector3.back * 128f;
			availableNoJumps.Add(allNoJumps[i]);
		}

		availableLaneChangers.Clear();
		usingLaneChangers.Clear();
		for (int i = 0 ; i < allLaneChangers.Count ; i ++)
		{
			allLaneChangers[i].transform.position = Vector3.back * 148;
			availableLaneChangers.Add(allLaneChangers[i]);
		}


		// generate lanes at startPos
		lastObstacleZ = startPosTransform.position.z;
		// -1 marks no previous obstacle, so the first ChangeLane can pick any lane.
		currentObstacleLane = -1;
		currentObstacleLane2 = -1;
		lastObstacleLane = -1;
		lastObstacleLane2 = -1;	
		finishGenerating = false;
		for (int i = 0; i < laneCount; i++)
		{
			// Lanes are centred on the start point. For example, three lanes give offsets of -d, 0
			// and +d, and two lanes give -0.5d and +0.5d, where d is laneDistances[laneCount - 2].
			currentPoses[i] = startPosTransform.position + Vector3.right * (i - (laneCount - 1) * 0.5f) * laneDistances[laneCount - 2];
			destinations[i].destinationParticle.Stop();
		}

		
		// Destinations exist only for levels above 0; level 0 never reaches GenerateLastRoads and
		// runs without an end.
		if(LevelManager.currentLevel > 0)
			GenerateDestinations();

		GenerateStartRoads();
	}

	//+------------------------+
	//| CHANGE SKIN            |
	//+------------------------+	
	
	public void ChangeSkin(int skin)
	{
		currentSkin = skin;
		PlayerPrefs.SetInt("CurrentSkin", currentSkin);

		// The prefab's mesh is also changed so that roads created later get the current skin.
		roadPrefab.meshFilter.mesh = roadMeshes[currentSkin];
		for (int i = 0; i < allRoads.Count; i++)
		{
			allRoads[i].meshFilter.mesh = roadMeshes[currentSkin];
		}

		for (int i = 0; i < destinationMeshFilters.Length; i++)
		{
			destinationMeshFilters[i].mesh = destinationMeshes[currentSkin];
		}
	}

	//+------------------------+
	//| CLEAN UP               |
	//+------------------------+	
	
	void ScanToCleanUp()
	{

		// A piece is recycled once the camera's z is more than 0.68 past it. Roads and walls are
		// measured at their head transform, and the other kinds at their own position.
		for (int i = 0; i < usingRoads.Count; i++)
		{
			if ((Camera.main.transform.position.z - usingRoads[i].theHeadTransform.position.z) > 0.68f)
			{
				usingRoads[i].transform.position = Vector3.back * 68f;
				availableRoads.Add(usingRoads[i]);
				usingRoads.RemoveAt(i);
			}
		}

		for (int i = 0; i < usingWalls.Count; i++)
		{
			if ((Camera.main.transform.position.z - usingWalls[i].theHeadTransform.position.z) > 0.68f)
			{
				usingWalls[i].transform.position  = Vector3.back * 86f;
				availableWalls.Add(usingWalls[i]);
				usingWalls.RemoveAt(i);
			}
		}
		
		for (int i = 0; i < usingKeys.Count; i++)
		{
			if ((Camera.main.transform.position.z - usingKeys[i].transform.position.z) > 0.68f)
			{
				usingKeys[i].transform.position = Vector3.back * 98f;
				availableKeys.Add(usingKeys[i]);
				usingKeys.RemoveAt(i);
			}
		}

		for (int i = 0; i < usingNoJumps.Count; i++)
		{			
			if ((Camera.main.transform.position.z - usingNoJumps[i].transform.position.z) > 0.68f)
			{
				usingNoJumps[i].transform.position = Vector3.back * 128f;
				availableNoJumps.Add(usingNoJumps[i]);
				usingNoJumps.RemoveAt(i);
			}
		}

		for(int i = 0 ; i < usingLaneChangers.Count ; i ++)
		{
			if ((Camera.main.transform.position.z - usingLaneChangers[i].transform.position.z) > 0.68f)
			{
				usingLaneChangers[i].transform.position = Vector3.back * 148f;
				availableLaneChangers.Add(usingLaneChangers[i]);
				usingLaneChangers.RemoveAt(i);
			}
		}
		
	}

	void GenerateDestinations()
	{
		// UpdateScore sets score to distance × scoreMult, so the finish lies where the score would
		// equal distanceToFinishLevel. For example, a value of 500 with scoreMult 10 puts it 50
		// units past the start.
		destinationZPos = Managers.characterManager.startPosTransform.position.z + LevelManager.distanceToFinishLevel / Managers.sceneManager.scoreMult;


		for (int  i = 0; i < Managers.characterManager.rigidBodies.Length; i++)
		{
			// Destinations for lanes beyond laneCount are hidden.
			if (i < laneCount)
			{
				destinationPrefabs[i].SetActive(true);
				destinationPrefabs[i].transform.position = Vector3.right * currentPoses[i].x + Vector3.forward * destinationZPos;				

			}
			else
			{
				destinationPrefabs[i].SetActive(false);
			}
		}
	}

	//+------------------------+
	//| GENERATE FUNCTIONS     |
	//|                        |
	//| ONLY SPAWN OBSTACLE    |
	//| AFTER GET currentPos   |
	//| &                      |
	//| currentLane            |
	//+------------------------+	

	// Get value and spawn obstacle along the lanes
	// if this lane is the same with last lane
	// then change it to another one
	void ChangeLane()
	{
		// Seeding with the last lane forces at least one draw; the loop then keeps drawing lanes
		// in [0, laneCount) until one differs from the last.
		currentObstacleLane = lastObstacleLane;
		while (currentObstacleLane == lastObstacleLane)
		{
			currentObstacleLane = Random.Range(0, 1000) % laneCount;
		}
	}

	/// <summary>
	/// The wall sits at the lane cursor, and the road of obstacleDistance starts at that same
	/// point, so the wall marks the start of the segment.
	/// </summary>
	void SpawnWall(int wallType, int lane)
	{
		// spawn this wall

		if (availableWalls.Count > 0)
		{
			currentWall = availableWalls[0];
			usingWalls.Add(currentWall);
			availableWalls.RemoveAt(0);
		}
		else
		{
			currentWall = Instantiate(wallPrefab, Vector3.zero, Quaternion.identity).GetComponent<Wall>();
			usingWalls.Add(currentWall);
			allWalls.Add(currentWall);
			// Scale is only set on new instances; pooled walls keep the scale they already have.
			currentWall.transform.localScale = Vector3.right * laneWidth + Vector3.up + Vector3.forward * currentWall.transform.localScale.z;
		}

		// set up anim
		if (wallType == MOVING_WALL)
		{
			// A moving wall starts by disappearing and has its trap trigger enabled; a static wall
			// appears and has the trap off.
			currentWall.anim.SetTrigger("FastDisappear");
			currentWall.trapTriggerCollider.enabled = true;
		}
		else
		{
			currentWall.anim.SetTrigger("FastAppear");
			currentWall.trapTriggerCollider.enabled = false;
		}
		// move it to the current position
		currentWall.transform.position = currentPoses[lane];

		// generate Road continously
		GenerateRoad(lane, obstacleDistance);
	}

	/// <summary>
	/// No position is set here. The key extends every lane by obstacleDistance, and keySpawned
	/// makes AdjustOtherRoads skip its pass.
	/// </summary>
	void SpawnKey()
	{
		keySpawned = true;
		// get object
		if (availableKeys.Count > 0)
		{
			currentKey = availableKeys[0];
			availableKeys.RemoveAt(0);
			usingKeys.Add(currentKey);
		}
		else
		{
			currentKey = Instantiate(keyPrefab, Vector3.zero, Quaternion.identity).GetComponent<Key>();
			allKeys.Add(currentKey);
			usingKeys.Add(currentKey);
		}

		currentKey.gameObject.SetActive(true);
		// choose type for this
		if (Random.value <= doubleObstacleRate)
		{
			currentKey.SetUp(2);
		}
		else
		{
			currentKey.SetUp(1);
		}
		

		// generate Road continously
		for (int i = 0; i < laneCount; i++)
		{
			GenerateRoad(i, obstacleDistance);
		}
	}

	void SpawnNoJump(int lane)
	{
		if (availableNoJumps.Count > 0)
		{
			currentNoJump = availableNoJumps[0];
			availableNoJumps.RemoveAt(0);
			usingNoJumps.Add(currentNoJump);
		}
		else
		{
			currentNoJump = Instantiate(noJumpPrefab, Vector3.zero, Quaternion.identity).GetComponent<NoJump>();
			allNoJumps.Add(currentNoJump);
			usingNoJumps.Add(currentNoJump);
			currentNoJump.transform.localScale = Vector3.right * laneWidth + Vector3.up + Vector3.forward * currentNoJump.transform.localScale.z;
		}

		currentNoJump.transform.position = currentPoses[lane];
		// generate road continously
		GenerateRoad(lane, obstacleDistance);
	}

	void SpawnLaneChanger(int lane)
	{

		if (availableLaneChangers.Count > 0)
		{
			currentLaneChanger = availableLaneChangers[0];
			usingLaneChangers.Add(currentLaneChanger);
			availableLaneChangers.RemoveAt(0);
		}
		else
		{
			currentLaneChanger = Instantiate(laneChangerPrefab, Vector3.zero, Quaternion.identity).GetComponent<LaneChanger>();
			usingLaneChangers.Add(currentLaneChanger);
			allLaneChangers.Add(currentLaneChanger);
			currentLaneChanger.transform.localScale = Vector3.right * laneWidth + Vector3.up + Vector3.forward * currentLaneChanger.transform.localScale.z;
		}

		currentLaneChanger.transform.position = currentPoses[lane];
		// The lane changer is told which lane it occupies.
		currentLaneChanger.SetUp(lane);

		// generate Road continously
		GenerateRoad(lane, obstacleDistance);
	}

	void GenerateObstacle()
	{
		
		// The type is drawn uniformly from the list's entries, so a type listed several times
		// comes up more often.
		currentObstacleType = obstacleTypeList[Random.Range(0, 1000) % obstacleTypeList.Count];

		int tmpObstacleType = currentObstacleType;		
		keySpawned = false;

		// this obstacle lane
		if (Random.value < changeLaneRate)
		{
			ChangeLane();
		}
		else
		{
			currentObstacleLane = Random.Range(0, 1000) % laneCount;
		}

		switch (currentObstacleType)
		{
			case GAP:
			{
				
				// The cursor jumps past the gap with no road laid, then a shorter road fills the
				// rest. For example, with jumpDistance 4 and factor 1.5, the gap is 6; for
				// obstacleDistance 20, the road is 14, so the lane still advances 20.
				currentPoses[currentObstacleLane] += Vector3.forward * CharacterManager.jumpDistance * gapByJumpDistance;
				GenerateRoad(currentObstacleLane, obstacleDistance - CharacterManager.jumpDistance * gapByJumpDistance);
				break;
			}

			case WALL:
			{
				
				SpawnWall(WALL, currentObstacleLane);
				break;
			}

			case MOVING_WALL:
			{
				
				SpawnWall(MOVING_WALL, currentObstacleLane);
				break;		
			}

			case KEY:
			{
				
				SpawnKey();
				break;
			}

			case NOJUMP:
			{
				SpawnNoJump(currentObstacleLane);
				break;	
			}

			case LANECHANGER:
			{
				SpawnLaneChanger(currentObstacleLane);
				break;				
			}

			default:
			{
				
				break;
			}
			

		}

		// generate the second obstacle
		// but not Key obstacle


		// If the dice boll is lucky
		if (tmpObstacleType != KEY && Random.value <= doubleObstacleRate)
		{
			if (!(tmpObstacleType == LANECHANGER && laneCount <= 2))
			{
				// let's get a double obstacle
				currentObstacleType = obstacleTypeList[Random.Range(0, 1000) % obstacleTypeList.Count];

				// check double obstacles
				if (currentObstacleType == KEY || currentObstacleType == LANECHANGER)
				{
					while (currentObstacleType == KEY || currentObstacleType == LANECHANGER)
					{
						currentObstacleType = obstacleTypeList[Random.Range(0, 1000) % obstacleTypeList.Count];
					}
				}

				// don't  have a jump before lane changer
				if (tmpObstacleType != LANECHANGER)
				{

					// With four lanes, the second obstacle goes to the opposite half: lanes 0 or 1
					// pair with 2 or 3, and lanes 2 or 3 pair with 0 or 1.
					if (laneCount == 4)
					{
						switch (currentObstacleLane)
						{
						 	case 0:
						 	case 1:
						 	{
						 		if (Random.value < 0.5f) currentObstacleLane2 = 2;
						 		else currentObstacleLane2 = 3;
						 		break;
						 	}
						 	
						 	case 2:
						 	case 3:
						 	{
						 		if (Random.value < 0.5f)currentObstacleLane2 = 0;
						 		else currentObstacleLane2 = 1;
						 		break;
						 	}
						}
					}
					else
					{
						currentObstacleLane2 = currentObstacleLane;
						while (currentObstacleLane2 == currentObstacleLane)
						{
							currentObstacleLane2 = Random.Range(0, 1000) % laneCount;
						}
					}
				}
				else
				{
					// After a lane changer, the second lane must avoid the obstacle lane and both
					// spike lanes. With four lanes, it must also not sum with laneChangerSpike01
					// to 1 or 5, which excludes spike01's partner within pair 0–1 or pair 2–3.
					currentObstacleLane2 = currentObstacleLane;
					while (currentObstacleLane2 == currentObstacleLane
						|| currentObstacleLane2 == laneChangerSpike00 
						|| currentObstacleLane2 == laneChangerSpike01
						|| (laneCount == 4 &&( (laneChangerSpike01 + currentObstacleLane2) == 1 || (laneChangerSpike01 + currentObstacleLane2) == 5)))  	
					{
						currentObstacleLane2 = Random.Range(0, 1000) % laneCount;
					}
				}

				// This switch handles only gaps, walls, moving walls and no-jumps; the return
				// keeps currentObstacleLane2 for AdjustOtherRoads and lastObstacleLane2.
				switch (currentObstacleType)
				{
					case GAP:
					{
						
						currentPoses[currentObstacleLane2] += Vector3.forward * CharacterManager.jumpDistance * gapByJumpDistance;
						GenerateRoad(currentObstacleLane2, obstacleDistance - CharacterManager.jumpDistance * gapByJumpDistance);
						break;
					}

					case WALL:
					{
						
						SpawnWall(WALL, currentObstacleLane2);
						break;
					}

					case MOVING_WALL:
					{
						
						SpawnWall(MOVING_WALL, currentObstacleLane2);
						break;		
					}

					case NOJUMP:
					{
						SpawnNoJump(currentObstacleLane2);
						break;	
					}					
				}
				return;
			}	
		}
		
		// -1 means there is no second obstacle, so only the first obstacle's lane is skipped
		// later.
		currentObstacleLane2 = -1;
		
		
	}

	void AdjustOtherRoads()
	{

		if (!keySpawned)
		{
			// adjust rest of lanes		
			for (int i = 0; i < laneCount; i++)
			{
				// Lanes without an obstacle get a plain road of the same length, so all cursors
				// end the segment level.
				if (i != currentObstacleLane && i != currentObstacleLane2)
				{
					GenerateRoad(i, obstacleDistance);
				}
			}
		}
	}


	/// <summary>
	/// The order matters: AdjustOtherRoads reads the lanes that GenerateObstacle picked, and those
	/// lanes become "last" only after both steps have run.
	/// </summary>
	public void GenerateSegment()
	{
		obstacleDistance = Random.Range(minObstacleDistance, maxObstacleDistance);
		GenerateObstacle();
		AdjustOtherRoads();

		lastObstacleLane = currentObstacleLane;
		lastObstacleLane2 = currentObstacleLane2;
	}

	public void GenerateStartRoads()
	{
		for (int i = 0; i < laneCount; i++)
		{
			GenerateRoad(i, startLength);
		}
	}

	public void GenerateMenuRoads()
	{
		int tmpLaneCount = PlayerPrefs.GetInt("LaneCount");

		for (int i = 0; i < tmpLaneCount; i++)
		{
			currentPoses[i] = startPosTransform.position + Vector3.right * (i - (tmpLaneCount - 1) * 0.5f) * laneDistances[tmpLaneCount - 2];
			GenerateRoad(i, menuRoadLength);
		}
	}


	/// <summary>
	/// The road is placed at the lane cursor and stretched in z, and the cursor then moves to the
	/// road's head transform. A negative len falls back to obstacleDistance. For example, with len
	/// 14 and the cursor at z 20, the head and the new cursor land at z 34 if the head marks the
	/// far end of a unit-depth piece.
	/// </summary>
	void GenerateRoad(int id, float len)
	{
		// get next road		
		if (availableRoads.Count > 0)
		{
			currentRoads[id] = availableRoads[0];
			usingRoads.Add(currentRoads[id]);
			availableRoads.RemoveAt(0);

		}
		else
		{
			currentRoads[id] = Instantiate(roadPrefab, Vector3.zero, Quaternion.identity).GetComponent<Road>();
			usingRoads.Add(currentRoads[id]);
			allRoads.Add(currentRoads[id]);
		}

		// place it
		currentRoads[id].transform.position = currentPoses[id];
		// scale it
		if (len < 0)
			currentRoads[id].transform.localScale = Vector3.right * laneWidth + Vector3.up + Vector3.forward * obstacleDistance;
		else
			currentRoads[id].transform.localScale = Vector3.right * laneWidth + Vector3.up + Vector3.forward * len;

		// set new position
		currentPoses[id] = currentRoads[id].theHeadTransform.position;
	}

	/// <summary>
	/// Lanes free of the last obstacles have their last road stretched by the remaining distance to
	/// destinationZPos; obstacle lanes get a new road of that length. In both cases every lane ends
	/// at the finish.
	/// </summary>
	void GenerateLastRoads()
	{
		finishGenerating = true;

		for (int i = 0; i < laneCount; i++)
		{
			if (i != lastObstacleLane && i != lastObstacleLane2)
			{
				currentRoads[i].transform.localScale += (destinationZPos - currentPoses[i].z) * Vector3.forward;
			}
			else
			{
				GenerateRoad(i, destinationZPos - currentPoses[i].z);
			}

		}
	}

	public void GenerateRoads()
	{
		// The loop keeps adding segments until lane 0's cursor lies at least
		// distanceToStopGenerate from the camera, or until the lanes are closed.
		while (!finishGenerating && (currentPoses[0] - Camera.main.transform.position).magnitude < distanceToStopGenerate)
		{

			if (LevelManager.currentLevel > 0)
			{
				// Once less than one longest segment plus 1.128 jump lengths remains before the
				// destination, the lanes are closed out instead of adding another segment.
				if (destinationZPos - currentPoses[0].z < CharacterManager.jumpDistance * 1.128f + maxObstacleDistance)
				{
					GenerateLastRoads();
				}
				else
				{
					GenerateSegment();
				}
			}
			else
			{
				GenerateSegment();
			}
			
		}
	}
}
