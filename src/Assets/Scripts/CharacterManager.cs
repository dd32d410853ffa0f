/*
 * Runs a lane runner with one physics body per lane, plus shop screens that unlock and select a
 * character mesh, a road skin and a trail look. Awake restores saved choices from PlayerPrefs,
 * wires the shop buttons and sizes the per-body arrays; Init must then run before each round to
 * reset positions, flags and pads. Each Update pushes the grounded bodies forward kinematically,
 * using heights written by the jump coroutines, and asks IsSafe whether a lane has lost its floor.
 * Once one has, ToDie waits timeToDie and Die ends the run. Run state is kept in static fields,
 * which other classes can read without a reference.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public partial class CharacterManager : MonoBehaviour
{
    public Rigidbody[] rigidBodies;
    public Animator[] charAnims;

    /// <summary>
    /// Speed starts here at each Init and rises by speedStep per second until it reaches endSpeed.
    /// </summary>
    public float startSpeed;
    public float endSpeed;
    public float speedStep;

    /// <summary>
    /// jumpTime is the length of one jump in seconds, and jumpHeight is the peak rise above the
    /// take-off height.
    /// </summary>
    public float jumpTime;
    public float jumpHeight;
    public float maxJumpVelocity;

    /// <summary>
    /// Seconds between the first lane losing its floor and Die being called.
    /// </summary>
    public float timeToDie;

    /// <summary>
    /// Offset along z of the front and back ground-check rays from the centre ray, so a body counts
    /// as over a gap only when all three rays miss.
    /// </summary>
    public float charRadius;	
	
    public static bool isAlive;
    public static bool isReady;

    public static float speed;

    /// <summary>
    /// The per-body arrays below are sized to rigidBodies.Length in Awake and indexed by lane
    /// number.
    /// </summary>
    public static Vector3[] jumpVelocities;

    /// <summary>
    /// Set once a lane is found unsafe. While it is true, forward driving stops, new jumps are
    /// refused and touches are ignored.
    /// </summary>
    public static bool slowingDown;

    public static bool[] jumpings;

    /// <summary>
    /// Forward distance covered during one jump at top speed; set in Awake as jumpTime * endSpeed.
    /// </summary>
    public static float jumpDistance;

    /// <summary>
    /// Target height of each body, written every frame by its jump coroutine. Update moves the body
    /// to this height.
    /// </summary>
    public static float[] jumpYPoses;

    /// <summary>
    /// Share of the track covered when the run failed, as a whole number from 0 to 100; see
    /// DieForReal.
    /// </summary>
    public static int completedPercentage;

    public Transform startPosTransform;

    public ParticleSystem[] explodeParticles;

    public ParticleSystem[] landingParticles;

    public TrailRenderer[] trailRenderers;

    public Transform[] padTransforms;

    public RectTransform[] btnJumpRectTransforms;

    public LayerMask rayCastLayerMask;

    public LayerMask rayCastLayerMaskPad;

    public static bool aboutToDie;
    /// <summary>
    /// Encodes up to two lanes that fell right after landing: the first lane is stored as lane+1,
    /// and a second adds (lane+1)*10. For example, lane 2 and then lane 0 gives 3 + 10 = 13. Update
    /// decodes it with %10 and /10, each minus one. The value -1 means no lane is recorded.
    /// </summary>
    public static int fallingBall;
    /// <summary>
    /// Set when a jump ends. IsSafe uses it to tell a lane that landed over a gap from one that ran
    /// into a gap.
    /// </summary>
    public static bool[] justLanding;

    public Transform[] meshTransforms;
    public MeshFilter[] meshFilters;
    public Mesh[] charMeshes;
    public static int currentCharacter;

    public RectTransform selectorRectTransform;
    public RectTransform selectorRoadRectTransform;	
    public RectTransform selectorTrailRectTransform;

    public RectTransform[] lockIconRectTransforms;
    public Button[] charSelectBtns;

    public Image[] charIcons;
    public Animator[] lockAnims;
    public Animator[] charIconAnims;
	
    public Animator warningAnim;
    public Text warningText;

    /// <summary>
    /// Level at which each item unlocks on its own. A negative value means the item can only be
    /// bought with videos.
    /// </summary>
    public int[] levelToUnlockChar;
    /// <summary>
    /// Number of watched videos each item costs, spent from videoCount.
    /// </summary>
    public int[] videoToUnlockChar;	
    public Text[] videoCostTexts;
    public Text videoText;
	
    public Animator[] charIdleAnims;

    public ShopManager shopManager;

    public RectTransform selectorPageRectTransform;
	
	
    public RectTransform selectorRoadPageRectTransform;	
    public RectTransform selectorTrailPageRectTransform;

    public RectTransform[] lockIconRoadRectTransforms;
    public Button[] roadSelectBtns;	

    public Image[] roadIcons;
    public Animator[] lockRoadAnims;

    public int[] levelToUnlockRoad;
    public int[] videoToUnlockRoad;	
    public Text[] roadVideoCostTexts;
	
    public RectTransform[] lockIconTrailRectTransforms;
    public Button[] trailSelectBtns;	

    public Image[] trailIcons;
    public Animator[] lockTrailAnims;

    public int[] levelToUnlockTrail;
    public int[] videoToUnlockTrail;	
    public Text[] trailVideoCostTexts;
	
    public Material trailMaterial;
    public Texture2D[] trailTextures;
    public Color[] trailColors;	
	
	
    public static int currentRoad;
    public static int currentTrail;	

    private Ray theRay00;
    private Ray theRay01;
    private Ray theRay02;
    private RaycastHit rayHit;

    /// <summary>
    /// Watched-video balance used as shop currency, saved under "VideoCount".
    /// </summary>
    public static int videoCount;

    public static int facebookCharacterUnlocked;
    public int facebookCharacterIndex;
	
    public int instagramCharacterIndex;	
    public float unlockCharDelay;
    public int fb_instagramCharPage;

    /// <summary>
    /// Assigned nowhere in the code shown here.
    /// </summary>
    public static  Vector3 revivePos;
    public float reviveBackDistance;

    /// <summary>
    /// While above zero, IsSafe reports every lane as safe. Update counts it down by deltaTime *
    /// reviveCountDownMult and shows the ceiling of the value as the countdown text.
    /// </summary>
    public static float reviveTimer;
    public Animator reviveTimerTextAnim;
    public Text reviveTimerText;
    public float reviveCountDown;
    public float reviveCountDownMult;

    /// <summary>
    /// Height above its grandparent at which each trail's parent is placed every frame.
    /// </summary>
    public float trailFixLocalPos;

    public Animator charSelectorAnim;
    public Animator roadSelectorAnim;
    public Animator trailSelectorAnim;

    /// <summary>
    /// White with zero alpha, used to fade out the icon of a locked item.
    /// </summary>
    private Color whiteTransparentColor;

    /// <summary>
    /// Saved shop state is read first, so the selected mesh, road skin and trail are applied before
    /// the first frame. The per-body arrays are sized here, at the end, so Init can fill them.
    /// </summary>
    void Awake()
    {
        whiteTransparentColor = new Color(1f, 1f, 1f, 0);
		
        // The road and trail readers also grant level-based unlocks. The character reader does
        // not, so CheckUnlockableCharacters has to be called elsewhere.
        ReadCharacterStatus();
        ReadRoadStatus();
        ReadTrailStatus();
        for (int n = 0; n < videoCostTexts.Length; n++)
        {
            // The social characters are unlocked by following, not with videos, so their cost text
            // is left as it is.
            if (n != facebookCharacterIndex && n != instagramCharacterIndex)
                videoCostTexts[n].text = videoToUnlockChar[n].ToString();
		}
        for (int n = 0; n < charSelectBtns.Length; n++)
        {
            // The index is copied into a fresh local for each pass. A lambda that captured n
            // directly would see its final value, and every button would then select an index past
            // the end.
            int charSelectIndex = n;
            charSelectBtns[n].onClick.AddListener(delegate ()
            {
                SelectCharacter(charSelectIndex);
            });
        }
        for (int n = 0; n < roadVideoCostTexts.Length; n++)
        {
            roadVideoCostTexts[n].text = videoToUnlockRoad[n].ToString();
        }
        for (int n = 0; n < roadSelectBtns.Length; n++)
        {
            int roadSelectIndex = n;
            roadSelectBtns[n].onClick.AddListener(delegate ()
            {
                SelectRoad(roadSelectIndex);
            });
        }
        for (int n = 0; n < trailVideoCostTexts.Length; n++)
        {
            trailVideoCostTexts[n].text = videoToUnlockTrail[n].ToString();
        }
        for (int n = 0; n < trailSelectBtns.Length; n++)
        {
            int trailSelectIndex = n;
            trailSelectBtns[n].onClick.AddListener(delegate ()
            {
                SelectTrail(trailSelectIndex);
            });
        }
        // The three ground-check rays always point straight down; only their origins change, in
        // PlaceRays.
        theRay00.direction = Vector3.down;
        theRay01.direction = Vector3.down;
        theRay02.direction = Vector3.down;
        rayHit = new RaycastHit();

        jumpDistance = jumpTime * endSpeed;
        jumpings = new bool[rigidBodies.Length];
        jumpVelocities = new Vector3[rigidBodies.Length];
        jumpYPoses = new float[rigidBodies.Length];
        justLanding = new bool[rigidBodies.Length];
    }

    void Update()
    {
        for (int n = 0; n < meshTransforms.Length; n++)
        {
            // Resets the world rotation of each visible mesh every frame, so the mesh stays
            // upright whatever rotation its body picks up.
            meshTransforms[n].eulerAngles = Vector3.zero;
        }
        // Driving, revive countdown and the floor check run only during play, while alive, not
        // finished and ready. Touch input is still checked every frame below.
        if (SceneManager.gameState == "Scene" && isAlive == true && LevelManager.finished == false && isReady == true)
        {
            for (int n = 0; n < trailRenderers.Length; n++)
            {
                // Puts the trail's parent at a fixed height above its own parent, so the trail
                // follows at a constant height as the body rises during a jump.
                trailRenderers[n].transform.parent.position = trailRenderers[n].transform.parent.parent.position + Vector3.up * trailFixLocalPos;
            }
            if (reviveTimer > 0f)
            {
                reviveTimer -= Time.deltaTime * reviveCountDownMult;
                if (reviveTimer <= 0f)
                {
                    // Clamped to exactly zero because IsSafe compares reviveTimer against 0. A
                    // small negative leftover would keep the grace period on for good.
                    reviveTimer = 0f;
                    reviveTimerTextAnim.SetTrigger("Disappear");
                }
                reviveTimerText.text = Mathf.CeilToInt(reviveTimer).ToString();
            }
            if (slowingDown == false)
            {
                // A single unsafe lane is enough to end normal driving. After this, IsSafe is not
                // called again from Update until Init clears slowingDown.
                slowingDown = !IsSafe(-1);
                if (slowingDown == false)
                {
                    if (speed < endSpeed) speed += speedStep * Time.deltaTime;
                    for (int n = 0; n < RoadManager.laneCount; n++)
                    {
                        // MovePosition moves the kinematic body forward by speed*deltaTime. The
                        // vertical term closes the whole gap to jumpYPoses in one step, so the
                        // height follows the jump curve exactly.
                        rigidBodies[n].MovePosition(rigidBodies[n].transform.position + speed * Vector3.forward * Time.deltaTime + (jumpYPoses[n] - rigidBodies[n].transform.position.y) * Vector3.up);
                    }
                    Managers.sceneManager.UpdateScore();
                }
                else
                {
                    // aboutToDie keeps this branch, which runs every frame, from starting a second
                    // ToDie.
                    if (LevelManager.finished == false && aboutToDie == false) StartCoroutine(ToDie());
                    // Runs once. Making the bodies non-kinematic hands them to physics so they can
                    // fall.
                    if (rigidBodies[0].isKinematic == true)
                    {
                        for (int n = 0; n < RoadManager.laneCount; n++)
                        {
                            rigidBodies[n].isKinematic = false;
                            // Lanes decoded from fallingBall are left without forward speed so
                            // they drop where they landed. For example, 13 excludes lanes 2 and 0,
                            // and -1 excludes none because it decodes to -2 and -1.
                            if (n != (fallingBall % 10) - 1 && n != (fallingBall / 10) - 1)
                            {
                                // Every other lane keeps rolling forward at 86% of top speed.
                                rigidBodies[n].velocity = Vector3.forward * endSpeed * 0.86f;
                            }
                        }
                    }
                }
            }
        }
        CheckTouch();
    }

    /// <summary>
    /// Resets a round. This needs Awake to have created the per-body arrays and
    /// RoadManager.laneCount to be set already. Bodies at index laneCount and above are parked and
    /// disabled.
    /// </summary>
    public void Init()
    {
		for (int n = 0; n < trailRenderers.Length; n++)
		{
			trailRenderers[n].gameObject.SetActive(true);
			// Clearing erases the trail left over from the previous round, which would otherwise
			// draw a streak back to the old positions.
			trailRenderers[n].Clear();
		}
        for (int n = 0; n < rigidBodies.Length; n++)
        {
            rigidBodies[n].gameObject.SetActive(true);
            jumpings[n] = false;
            rigidBodies[n].isKinematic = false;
            rigidBodies[n].velocity = Vector3.zero;
            // Every body starts its target height at the start marker's height, so the first
            // Update keeps bodies on that plane.
            jumpYPoses[n] = startPosTransform.position.y;
            if (n < RoadManager.laneCount)
            {
                // Centres the lanes around the start marker. With 3 lanes and a lane distance of
                // 2, the offsets are -2, 0 and +2. Lane distances are indexed from two lanes, so
                // laneCount 2 reads entry 0.
                rigidBodies[n].transform.position = startPosTransform.position + Vector3.right * (n - (RoadManager.laneCount - 1) * 0.5f) * Managers.roadManager.laneDistances[RoadManager.laneCount - 2];
                // Kinematic so Update's MovePosition drives the body exactly. It becomes
                // non-kinematic only when the run fails.
                rigidBodies[n].isKinematic = true;
                justLanding[n] = false;
                charAnims[n].SetTrigger("Appear");
            }
            else
            {
                // Unused bodies are moved 68 units back along z and then disabled.
                rigidBodies[n].transform.position = Vector3.back * 68;
                rigidBodies[n].transform.position += (jumpYPoses[n] - rigidBodies[0].transform.position.y) * Vector3.up;
                rigidBodies[n].gameObject.SetActive(false);
            }
            // Starts each idle animation at a random point so the bodies do not animate in step.
            charIdleAnims[n].Play(0, 0, Random.value);
        }
        isAlive = true;
        isReady = true;
        aboutToDie = false;
        slowingDown = false;
        // -1 means no lane has been recorded as falling; see the field comment for the encoding.
        fallingBall = -1;

        reviveTimer = 0f;
        reviveTimerTextAnim.SetTrigger("Hide");

        speed = startSpeed;
        for (int n = 0; n < padTransforms.Length; n++)
        {
            if (n < RoadManager.laneCount)
            {
                padTransforms[n].gameObject.SetActive(true);
                // Adding the difference makes the pad's x scale equal the current lane distance,
                // so the pads tile the lanes without gaps.
                padTransforms[n].localScale += Vector3.right * ((Managers.roadManager.laneDistances[RoadManager.laneCount - 2] - padTransforms[n].localScale.x));
                // Lines the pad up on x with its lane's body.
                padTransforms[n].position += Vector3.right *
                    (
                        rigidBodies[n].transform.position.x - padTransforms[n].position.x
                    );
            }
            else
            {
                padTransforms[n].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Turns up to two new touches per frame into jumps. A touch on a pad collider picks that pad's
    /// lane. Otherwise the screen is split into laneCount equal columns.
    /// </summary>
    void CheckTouch()
    {
        if (slowingDown == false && SceneManager.gameState == "Scene" && isAlive == true)
        {
            if (Input.touchCount > 0)
            {
                for (int n = 0; n < Input.touches.Length; n++)
                {
                    if (n < 2)
                    {
                        if (Input.touches[n].phase == TouchPhase.Began)
                        {
                            // Uses a ray from the main camera through the touch point, up to 68
                            // units long, hitting only the pad layer. The pad is matched by its
                            // collider name.
                            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.touches[n].position), out rayHit, 68f, rayCastLayerMaskPad))
                            {
                                switch (rayHit.collider.name)
                                {
                                    case "pad0":
                                        Jump00();
                                        break;
                                    case "pad1":
                                        Jump01();
                                        break;
                                    case "pad2":
                                        Jump02();
                                        break;
                                    case "pad3":
                                        Jump03();
                                        break;
                                    default:
                                        break;
                                }
                            }
                            else
                            {
                                // Column test. With laneCount 3 on a 1080-pixel-wide screen, x
                                // below 360 is lane 0, below 720 is lane 1 and below 1080 is lane
                                // 2.
                                if (Input.touches[n].position.x < (float)Screen.width / RoadManager.laneCount)
                                {
                                    Jump00();
                                }
                                else if (Input.touches[n].position.x < (float)Screen.width / RoadManager.laneCount * 2f)
                                {
                                    Jump01();
                                }
                                else if (Input.touches[n].position.x < (float)Screen.width / RoadManager.laneCount * 3f)
                                {
                                    Jump02();
                                }
                                else
                                {
                                    Jump03();
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    void SetCharMeshes()
    {
        for (int n = 0; n < meshFilters.Length; n++)
        {
            // Every visible body shares the mesh of the selected character.
            meshFilters[n].mesh = charMeshes[currentCharacter];
        }
    }

    /// <summary>
    /// Places the centre ray at pos, with one ray charRadius ahead along z and one behind, forming
    /// the footprint tested by IsSafe.
    /// </summary>
    void PlaceRays(Vector3 pos)
    {
        theRay00.origin = pos;
        theRay01.origin = theRay00.origin + Vector3.forward * charRadius;
        theRay02.origin = theRay00.origin + Vector3.back * charRadius;
    }

    /// <summary>
    /// Returns false when a grounded lane has nothing under all three rays. id -1 checks every
    /// active lane and stops at the first unsafe one, while a lane index checks only that lane.
    /// Jumping lanes are skipped, and while reviveTimer is non-zero everything counts as safe.
    /// </summary>
    bool IsSafe(int id)
    {
        if (reviveTimer == 0)
        {
            if (id < 0)
            {
                for (int n = 0; n < RoadManager.laneCount; n++)
                {
                    if (jumpings[n] == false)
                    {
                        // The rays start 1.68 above the body and reach 6.8 down, so ground is
                        // found only within about 5.1 below the body's origin.
                        PlaceRays(rigidBodies[n].transform.position + Vector3.up * 1.68f);
                        if
                        (
                         Physics.Raycast(theRay00, out rayHit, 4 * 1.7f, rayCastLayerMask) == false &&
                         Physics.Raycast(theRay01, out rayHit, 4 * 1.7f, rayCastLayerMask) == false &&
                         Physics.Raycast(theRay02, out rayHit, 4 * 1.7f, rayCastLayerMask) == false
                        )
                        {
                            // The lane is unsafe right after landing, so it is recorded as fallen
                            // into a gap. A lane that simply runs off an edge is not recorded.
                            if (justLanding[n] == true)
                            {
                                justLanding[n] = false;
                                if (fallingBall < 0) fallingBall = n + 1;
                                else fallingBall += (n + 1) * 10;
                            }
                            return false;
                        }
                        else justLanding[n] = false;
                    }
                }
            }
            else
            {
                if (jumpings[id] == false)
                {
                    PlaceRays(rigidBodies[id].transform.position + Vector3.up * 1.68f);
                    if
                    (
                     Physics.Raycast(theRay00, out rayHit, 4 * 1.7f, rayCastLayerMask) == false &&
                     Physics.Raycast(theRay01, out rayHit, 4 * 1.7f, rayCastLayerMask) == false &&
                     Physics.Raycast(theRay02, out rayHit, 4 * 1.7f, rayCastLayerMask) == false
                    )
                    {
                        if (justLanding[id] == true)
                        {
                            justLanding[id] = false;
                            if (fallingBall < 0) fallingBall = id + 1;
                            else fallingBall += (id + 1) * 10;
                        }
                        return false;
                    }
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Each JumpNN starts the coroutine for its lane, unless that lane is already in the air or the
    /// run is failing. Lane 3 needs at least four bodies in rigidBodies.
    /// </summary>
    public void Jump00()
	{
		if(jumpings[0] == false && slowingDown == false) StartCoroutine(Jump_00());
    }

    public void Jump01()
    {
        if(jumpings[1] == false && slowingDown == false) StartCoroutine(Jump_01());
    }

    public void Jump02()
    {
        if(jumpings[2] == false && slowingDown == false) StartCoroutine(Jump_02());
    }

    public void Jump03()
    {
        if(jumpings[3] == false && slowingDown == false) StartCoroutine(Jump_03());
    }

    /// <summary>
    /// The lane's target height follows the parabola y0 + 4h·t/T - 4h·t²/T². With T = 0.5 and h = 2
    /// it gives y0 at t = 0, y0 + 2 at t = 0.25 and y0 again at t = 0.5. Each frame advances t by
    /// deltaTime.
    /// </summary>
    IEnumerator Jump_00()
    {
        float originalY = rigidBodies[0].transform.position.y;
        jumpings[0] = true;
        Managers.soundManager.PlayJumpSound();
        for (float t = 0; t < jumpTime; t += Time.deltaTime)
        {            
            jumpYPoses[0] = originalY - 4 * (jumpHeight / (jumpTime*jumpTime)) * (t * t) + 4 * (jumpHeight / jumpTime) * t;
            yield return null;
        }
        // Snaps the height to the start marker's height, not the take-off height. This removes the
        // small error left by the last frame's step.
        jumpYPoses[0] = startPosTransform.position.y;
        jumpings[0] = false;

        // Marks the landing so the next IsSafe check can record this lane in fallingBall if it
        // landed over a gap.
        justLanding[0] = true;
        // No landing dust once the run is failing or over.
        if (slowingDown == false && isAlive == true)
        {
            landingParticles[0].transform.position = rigidBodies[0].transform.position;
            landingParticles[0].Play();
        }
    }

    IEnumerator Jump_01()
    {
        float originalY = rigidBodies[1].transform.position.y;
        jumpings[1] = true;
        Managers.soundManager.PlayJumpSound();
        for (float t = 0; t < jumpTime; t += Time.deltaTime)
        {
            jumpYPoses[1] = originalY - 4 * (jumpHeight / (jumpTime * jumpTime)) * (t * t) + 4 * (jumpHeight / jumpTime) * t;
            yield return null;
        }
        jumpYPoses[1] = startPosTransform.position.y;
        jumpings[1] = false;

        justLanding[1] = true;
        if (slowingDown == false && isAlive == true)
        {
            landingParticles[1].transform.position = rigidBodies[1].transform.position;
            landingParticles[1].Play();
        }
    }

    IEnumerator Jump_02()
    {
        float originalY = rigidBodies[2].transform.position.y;
        jumpings[2] = true;
        Managers.soundManager.PlayJumpSound();
        for (float t = 0; t < jumpTime; t += Time.deltaTime)
        {            
            jumpYPoses[2] = originalY - 4 * (jumpHeight / (jumpTime * jumpTime)) * (t * t) + 4 * (jumpHeight / jumpTime) * t;
            yield return null;
        }
        jumpYPoses[2] = startPosTransform.position.y;
        jumpings[2] = false;

        justLanding[2] = true;
        if (slowingDown == false && isAlive == true)
        {
            landingParticles[2].transform.position = rigidBodies[2].transform.position;
            landingParticles[2].Play();
        }
    }

    IEnumerator Jump_03()
    {
        float originalY = rigidBodies[3].transform.position.y;
        jumpings[3] = true;
        Managers.soundManager.PlayJumpSound();
        for (float t = 0; t < jumpTime; t += Time.deltaTime)
        {
            jumpYPoses[3] = originalY - 4 * (jumpHeight / (jumpTime * jumpTime)) * (t * t) + 4 * (jumpHeight / jumpTime) * t;
            yield return null;
        }
        jumpYPoses[3] = startPosTransform.position.y;
        jumpings[3] = false;

        justLanding[3] = true;
        if (slowingDown == false && isAlive == true)
        {
            landingParticles[3].transform.position = rigidBodies[3].transform.position;
            landingParticles[3].Play();
        }
    }

    /// <summary>
    /// Delays Die by timeToDie. aboutToDie is set first so Update does not start a second delay.
    /// </summary>
    IEnumerator ToDie()
    {
        aboutToDie = true;
        yield return new WaitForSeconds(timeToDie);
        Die();
    }

    /// <summary>
    /// The isAlive guard makes this run once per round, even if called again. It explodes and hides
    /// each active lane's body, then reports the failure.
    /// </summary>
    public void Die()
    {
        if (isAlive == true)
        {
            isAlive = false;
            for (int n = 0; n < RoadManager.laneCount; n++)
            {
                explodeParticles[n].transform.position = rigidBodies[n].transform.position;
                explodeParticles[n].Play();
                rigidBodies[n].gameObject.SetActive(false);
            }
            DieForReal();
        }
    }

    public void DieForReal()
    {
        SceneManager.revived = false;
        // Progress along z from the start marker to the destination, floored to a whole percent.
        // With start 0, destination 200 and the body at 50, the result is 25.
        completedPercentage = Mathf.FloorToInt(((rigidBodies[0].transform.position.z - startPosTransform.position.z) / (RoadManager.destinationZPos - startPosTransform.position.z)) * 100);
        Managers.soundManager.PlayDieSound();
        Managers.levelManager.finishTextAnim.SetTrigger("Fail");
        LevelManager.attempt++;
        // The attempt count is saved at once, so it survives a restart.
        PlayerPrefs.SetInt("Attempt", LevelManager.attempt);

        Managers.sceneManager.LoadGameOver();
    }

    /// <summary>
    /// Grants every character whose level threshold is met, skipping the two social characters.
    /// Negative thresholds never match, and nothing is ever re-locked.
    /// </summary>
    public void CheckUnlockableCharacters()
    {
        int curLevel = PlayerPrefs.GetInt("CurrentLevel");
        for (int n = 0; n < levelToUnlockChar.Length; n++)
        {
            if (n != facebookCharacterIndex && n != instagramCharacterIndex)
            {
                if (levelToUnlockChar[n] >= 0 && curLevel >= levelToUnlockChar[n])
                {
                    PlayerPrefs.SetInt("CharacterUnlocked" + n.ToString(), 1);
                }
            }
        }
    }

	
    public void CheckUnlockableRoads()
    {
        int curLevel = PlayerPrefs.GetInt("CurrentLevel");
        for (int n = 0; n < levelToUnlockRoad.Length; n++)
        {
            if (levelToUnlockRoad[n] >= 0 && curLevel >= levelToUnlockRoad[n])
            {
                PlayerPrefs.SetInt("RoadUnlocked" + n.ToString(), 1);
            }
        }
    }

    public void CheckUnlockableTrails()
    {
        int curLevel = PlayerPrefs.GetInt("CurrentLevel");
        for (int n = 0; n < levelToUnlockTrail.Length; n++)
        {
            if (levelToUnlockTrail[n] >= 0 && curLevel >= levelToUnlockTrail[n])
            {
                PlayerPrefs.SetInt("TrailUnlocked" + n.ToString(), 1);
            }
        }
    }

    /// <summary>
    /// Applies the saved character and moves the selector frame onto its page and icon. It loads
    /// the video balance and shows each icon unlocked or faded. The page index is the item divided
    /// by itemPerPage, so with 6 per page, item 7 is on page 1.
    /// </summary>
    public void ReadCharacterStatus()
    {
        currentCharacter = PlayerPrefs.GetInt("CurrentCharacter");
        facebookCharacterUnlocked = PlayerPrefs.GetInt("CharacterUnlocked" + facebookCharacterIndex.ToString());
        SetCharMeshes();
        selectorPageRectTransform.anchoredPosition = shopManager.charPageRectTransforms[Mathf.FloorToInt(currentCharacter / shopManager.itemPerPage)].anchoredPosition;
        selectorRectTransform.anchoredPosition = lockIconRectTransforms[currentCharacter].anchoredPosition;

        videoCount = PlayerPrefs.GetInt("VideoCount");
        videoText.text = videoCount.ToString();

        for (int n = 0; n < lockAnims.Length; n++)
        {
            lockAnims[n].Play(0, 0, Random.value);
            charIconAnims[n].Play(0, 0, Random.value);
        }

        for (int n = 0; n < charIcons.Length; n++)
        {
            // Item 0 is always shown as unlocked, even without a saved key.
            if (PlayerPrefs.GetInt("CharacterUnlocked" + n.ToString()) == 1 || n == 0)
            {
                // A zero scale hides the lock icon without disabling it.
                lockIconRectTransforms[n].localScale = Vector3.zero;
                charIcons[n].color = Color.white;
            }
            else
            {
                lockIconRectTransforms[n].localScale = Vector3.one;
                charIcons[n].color = whiteTransparentColor;
            }
        }
    }
	
	
    public void ReadRoadStatus()
    {
        currentRoad = PlayerPrefs.GetInt("CurrentRoad");
        Managers.roadManager.ChangeSkin(currentRoad);
        selectorRoadPageRectTransform.anchoredPosition = shopManager.roadPageRectTransforms[Mathf.FloorToInt(currentRoad / shopManager.itemPerPage)].anchoredPosition;
        selectorRoadRectTransform.anchoredPosition = lockIconRoadRectTransforms[currentRoad].anchoredPosition;

        videoCount = PlayerPrefs.GetInt("VideoCount");
        videoText.text = videoCount.ToString();
        

        // Granted after the selector is placed but before the icons are drawn, so roads newly
        // reached by level show as unlocked.
        CheckUnlockableRoads();

        for (int n = 0; n < lockRoadAnims.Length; n++)
        {
            lockRoadAnims[n].Play(0, 0, Random.value);
        }

        for (int n = 0; n < roadIcons.Length; n++)
        {
            if (PlayerPrefs.GetInt("RoadUnlocked" + n.ToString()) == 1 || n == 0)
            {
                lockIconRoadRectTransforms[n].localScale = Vector3.zero;
                roadIcons[n].color = Color.white;
            }
            else
            {
                lockIconRoadRectTransforms[n].localScale = Vector3.one;
                roadIcons[n].color = whiteTransparentColor;
            }
        }
    }

    public void ReadTrailStatus()
    {
        currentTrail = PlayerPrefs.GetInt("CurrentTrail");
        ChangeTrail(currentTrail);
        selectorTrailPageRectTransform.anchoredPosition = shopManager.trailPageRectTransforms[Mathf.FloorToInt(currentTrail / shopManager.itemPerPage)].anchoredPosition;
        selectorTrailRectTransform.anchoredPosition = lockIconTrailRectTransforms[currentTrail].anchoredPosition;

        videoCount = PlayerPrefs.GetInt("VideoCount");
        videoText.text = videoCount.ToString();

        CheckUnlockableTrails();

        for (int n = 0; n < lockTrailAnims.Length; n++)
        {
            lockTrailAnims[n].Play(0, 0, Random.value);
        }

        for (int n = 0; n < trailIcons.Length; n++)
        {
            if (PlayerPrefs.GetInt("TrailUnlocked" + n.ToString()) == 1 || n == 0)
            {
                lockIconTrailRectTransforms[n].localScale = Vector3.zero;
                trailIcons[n].color = Color.white;
            }
            else
            {
                lockIconTrailRectTransforms[n].localScale = Vector3.one;
                trailIcons[n].color = whiteTransparentColor;
            }
        }
    }

    /// <summary>
    /// Changes the shared trail material, so every trail using it changes at once.
    /// </summary>
    void ChangeTrail(int index)
    {
        trailMaterial.color = trailColors[index];
        trailMaterial.mainTexture = trailTextures[index];
    }

    public void UnlockFacebookCharacter()
    {
        StartCoroutine(UnlockFacebookCharacter_());
    }

    public void UnlockInstagramCharacter()
    {
        StartCoroutine(UnlockInstagramCharacter_());
    }

    /// <summary>
    /// After unlockCharDelay seconds, unlocks the Facebook character only if it is still locked,
    /// then selects it and points the selector at the fixed page fb_instagramCharPage.
    /// </summary>
    IEnumerator UnlockFacebookCharacter_()
    {
        yield return new WaitForSeconds(unlockCharDelay);

		if (PlayerPrefs.GetInt("CharacterUnlocked" + facebookCharacterIndex.ToString()) == 0)
		{
			PlayerPrefs.SetInt("CharacterUnlocked" + facebookCharacterIndex.ToString(), 1);
			facebookCharacterUnlocked = 1;
			lockIconRectTransforms[facebookCharacterIndex].localScale = Vector3.zero;
			charIcons[facebookCharacterIndex].color = Color.white;
			
			currentCharacter = facebookCharacterIndex;
			PlayerPrefs.SetInt("CurrentCharacter", currentCharacter);
			SetCharMeshes();
			Managers.soundManager.PlaySelectCharSound();
			selectorPageRectTransform.anchoredPosition = shopManager.charPageRectTransforms[fb_instagramCharPage].anchoredPosition;
			selectorRectTransform.anchoredPosition = lockIconRectTransforms[currentCharacter].anchoredPosition;
		}
    }

    /// <summary>
    /// Same as the Facebook version for the Instagram character, except that
    /// facebookCharacterUnlocked is left as it is.
    /// </summary>
    IEnumerator UnlockInstagramCharacter_()
    {
        yield return new WaitForSeconds(unlockCharDelay);

		if (PlayerPrefs.GetInt("CharacterUnlocked" + instagramCharacterIndex.ToString()) == 0)
		{
			PlayerPrefs.SetInt("CharacterUnlocked" + instagramCharacterIndex.ToString(), 1);
			lockIconRectTransforms[instagramCharacterIndex].localScale = Vector3.zero;
			charIcons[instagramCharacterIndex].color = Color.white;
			
			currentCharacter = instagramCharacterIndex;
			PlayerPrefs.SetInt("CurrentCharacter", currentCharacter);
			SetCharMeshes();
			Managers.soundManager.PlaySelectCharSound();
			selectorPageRectTransform.anchoredPosition = shopManager.charPageRectTransforms[fb_instagramCharPage].anchoredPosition;
			selectorRectTransform.anchoredPosition = lockIconRectTransforms[currentCharacter].anchoredPosition;
		}
    }

    /// <summary>
    /// For a locked character, clicking either warns that the balance is too low, spends videos to
    /// unlock it, or opens the social follow action. The saved flag is read again afterwards, so a
    /// character bought with this click is also selected by it.
    /// </summary>
    void SelectCharacter(int index)
    {
        if (PlayerPrefs.GetInt("CharacterUnlocked" + index.ToString()) == 0)
        {
			if (index != facebookCharacterIndex && index != instagramCharacterIndex)
			{
				// For example, with 3 videos and a cost of 5 the warning is shown; with 5 videos
				// the balance drops to 0 and the character unlocks.
				if (videoCount < videoToUnlockChar[index])
				{
					Managers.soundManager.PlayWrongClickSound();
					// The warning mentions the level route only when the item has a level
					// threshold.
					if (levelToUnlockChar[index] >= 0)
					{
						warningText.text = "REACH LEVEL " + levelToUnlockChar[index].ToString() + " OR\nWATCH " + videoToUnlockChar[index].ToString() + " VIDEOS";
					}
					else
					{
						warningText.text = "WATCH " + videoToUnlockChar[index].ToString() + " VIDEOS";
					}
					warningAnim.SetTrigger("Warning");
				}
				else
				{
					videoCount -= videoToUnlockChar[index];
					PlayerPrefs.SetInt("VideoCount", videoCount);
					videoText.text = videoCount.ToString();
					lockIconRectTransforms[index].localScale = Vector3.zero;
					charIcons[index].color = Color.white;
					PlayerPrefs.SetInt("CharacterUnlocked" + index.ToString(), 1);
				}
			}
            else if(index == facebookCharacterIndex)
            {
                Managers.sceneManager.FollowFacebook();
            } else
            {
                Managers.sceneManager.FollowInstagram();
            }
        }

        // A social character is selected here only once its unlock coroutine has saved the flag.
        if (PlayerPrefs.GetInt("CharacterUnlocked" + index.ToString()) == 1)
        {
            currentCharacter = index;
            PlayerPrefs.SetInt("CurrentCharacter", currentCharacter);
            SetCharMeshes();
            Managers.soundManager.PlaySelectCharSound();
            selectorPageRectTransform.anchoredPosition = shopManager.charPageRectTransforms[Mathf.FloorToInt(currentCharacter / shopManager.itemPerPage)].anchoredPosition;
            selectorRectTransform.anchoredPosition = lockIconRectTransforms[currentCharacter].anchoredPosition;
            charSelectorAnim.SetTrigger("Select");
        }
    }
	
    /// <summary>
    /// Same flow as SelectCharacter for road skins, with no social exceptions; selecting a road
    /// re-skins it through the road manager.
    /// </summary>
    void SelectRoad(int index)
    {
        if (PlayerPrefs.GetInt("RoadUnlocked" + index.ToString()) == 0)
        {
            if (videoCount < videoToUnlockRoad[index])
            {
                Managers.soundManager.PlayWrongClickSound();
				if (levelToUnlockRoad[index] >= 0)
				{
					warningText.text = "REACH LEVEL " + levelToUnlockRoad[index].ToString() + " OR\nWATCH " + videoToUnlockRoad[index].ToString() + " VIDEOS";
				}
                else
                {
                    warningText.text = "WATCH " + videoToUnlockRoad[index].ToString() + " VIDEOS";
                }
                warningAnim.SetTrigger("Warning");
            }
            else
            {
                videoCount -= videoToUnlockRoad[index];
				PlayerPrefs.SetInt("VideoCount", videoCount);
				videoText.text = videoCount.ToString();
				lockIconRoadRectTransforms[index].localScale = Vector3.zero;
				roadIcons[index].color = Color.white;
                PlayerPrefs.SetInt("RoadUnlocked" + index.ToString(), 1);
            }
        }
        if (PlayerPrefs.GetInt("RoadUnlocked" + index.ToString()) == 1)
        {
            currentRoad = index;
            PlayerPrefs.SetInt("CurrentRoad", currentRoad);
            Managers.roadManager.ChangeSkin(index);
            Managers.soundManager.PlaySelectCharSound();

            selectorRoadPageRectTransform.anchoredPosition = shopManager.roadPageRectTransforms[Mathf.FloorToInt(currentRoad / shopManager.itemPerPage)].anchoredPosition;
            selectorRoadRectTransform.anchoredPosition = lockIconRoadRectTransforms[currentRoad].anchoredPosition;
            roadSelectorAnim.SetTrigger("Select");
        }
    }	
	
	
    /// <summary>
    /// Same flow for trails; selecting one recolours and retextures the shared trail material.
    /// </summary>
    void SelectTrail(int index)
    {
        if (PlayerPrefs.GetInt("TrailUnlocked" + index.ToString()) == 0)
        {
            if (videoCount < videoToUnlockTrail[index])
            {
                Managers.soundManager.PlayWrongClickSound();
				if (levelToUnlockTrail[index] >= 0)
				{
					warningText.text = "REACH LEVEL " + levelToUnlockTrail[index].ToString() + " OR\nWATCH " + videoToUnlockTrail[index].ToString() + " VIDEOS";
				}
                else
                {
                    warningText.text = "WATCH " + videoToUnlockTrail[index].ToString() + " VIDEOS";
                }
                warningAnim.SetTrigger("Warning");
            }
            else
            {
                videoCount -= videoToUnlockTrail[index];
				PlayerPrefs.SetInt("VideoCount", videoCount);
				videoText.text = videoCount.ToString();
				lockIconTrailRectTransforms[index].localScale = Vector3.zero;
				trailIcons[index].color = Color.white;
                PlayerPrefs.SetInt("TrailUnlocked" + index.ToString(), 1);
            }
        }
        if (PlayerPrefs.GetInt("TrailUnlocked" + index.ToString()) == 1)
        {
            currentTrail = index;
            PlayerPrefs.SetInt("CurrentTrail", currentTrail);
            ChangeTrail(index);
            Managers.soundManager.PlaySelectCharSound();

            selectorTrailPageRectTransform.anchoredPosition = shopManager.trailPageRectTransforms[Mathf.FloorToInt(currentTrail / shopManager.itemPerPage)].anchoredPosition;
            selectorTrailRectTransform.anchoredPosition = lockIconTrailRectTransforms[currentTrail].anchoredPosition;
            trailSelectorAnim.SetTrigger("Select");
        }
    }
}
