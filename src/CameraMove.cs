/*
 * Follows the player with a camera kept at x, y and z offsets from the target (deepth, heigh,
 * wide). It eases toward that spot in LateUpdate so it sees each frame's final positions. The ease
 * rate depends on whether the player is grounded, on a wall, on a rope or out of control, and
 * while airborne the camera does not rise with the player. In RunAttack mode the x and z offsets
 * are eased toward arena values whenever the player is inside one of rooms. cameraNear runs a
 * slow-motion zoom that blocks the offset reset and the z snap, and the remaining methods set
 * fields of view and run a short shake.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class CameraMove : MonoBehaviour
{
    public static CameraMove self;
    public romArea[] rooms;
    [System.NonSerialized]
    public Transform thisTF;
    [System.NonSerialized]
    public Camera thisCamera;

    public Transform lookTarget;
    /// <summary>
    /// Offsets from the target: heigh on y, wide on z and deepth on x. Start saves wide and deepth
    /// as the defaults.
    /// </summary>
    public float heigh;
    public float wide;
    public float deepth;
    /// <summary>
    /// Outside this height band, the airborne branch stops adjusting the camera.
    /// </summary>
    public float maxH;
    public float minH;

    /// <summary>
    /// Set once the target has been acquired so a lost target is not re-found. The exception is
    /// InfiniteFight, where it is reset every frame.
    /// </summary>
    private bool isFindTarget;

    [Range(0.0f, 2.0f)]
    public float attckDeepth;
    bool boolnear;
    [Range(0.0f, 1.0f)]
    public float nearScale;
    [Range(0.0f, 1.0f)]
    public float wideScale;
    float savedeepth;
    float savewide;

    public GameObject skillCamera;
    /// <summary>
    /// Lerp factor per second. At 60 fps, 10 gives a step of about 0.17 of the remaining distance.
    /// </summary>
    float cameraDampSpeed = 10f;

    bool slerp;
    int targetView;

    [Range(0.0f, 1.0f)]
    float timescale = 0.4f;
    float duration = 0.9f;

    bool isshack = false;

    void Awake()
    {
        self = this;
        thisTF = transform;
        thisCamera = GetComponent<Camera>();
    }
    void Start()
    {
        savewide = wide;
        savedeepth = deepth;
    }

    void LateUpdate()
    {
        if (Data.self == null) return;
        if(Data.self.curChapterMode == ChapterMode.InfiniteFight)
        {
            isFindTarget = false;
        }
        if(lookTarget == null)
        {
            if (isFindTarget == true || Player.self == null)
            {
                return;
            }
            isFindTarget = true;
            lookTarget = Player.self.myTF;
            // The first acquisition snaps straight to the offset instead of easing.
            thisTF.position = new Vector3(lookTarget.position.x + deepth, lookTarget.position.y + heigh, lookTarget.position.z + wide);
        }
           
        if (slerp)
        {
            // Once set, slerp stays on and the field of view keeps easing toward targetView at a
            // rate of 1/duration per second.
            Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, targetView, 1f / duration * Time.deltaTime);
        }
        if (Data.self.curGameMode == GameMode.RunAttack)
        {
            for(int i = 0; i < rooms.Length; i++)
            {
                // Only the first room containing the player's z is used.
                if(Player.self.myTF.position.z > rooms[i].start.position.z && Player.self.myTF.position.z < rooms[i].end.position.z)
                {
                    // When the player is more than 3 past the start and 4 before the end, the x
                    // offset eases to the attack depth and the z offset drifts slowly to 0.
                    if(Player.self.myTF.position.z > rooms[i].start.position.z + 3f &&  Player.self.myTF.position.z + 4f < rooms[i].end.position.z)
                    {
                        deepth = Mathf.Lerp(deepth, attckDeepth * savedeepth, Time.deltaTime * cameraDampSpeed);
                        wide = Mathf.Lerp(wide, 0f, Time.deltaTime * cameraDampSpeed * 0.08f);
                    }
                    else
                    {
                        deepth = Mathf.Lerp(deepth, attckDeepth * savedeepth, Time.deltaTime * cameraDampSpeed);
                        if(Mathf.Abs( deepth - attckDeepth * savedeepth) > 0.5f && Player.self.myTF.position.z + 1f < rooms[i].end.position.z)
                        {
                            // Near an edge, the z offset eases toward the room start plus 4,
                            // measured from the player. For example, start 100 with the player at
                            // 101 gives 3. This continues until the depth is within 0.5 of its
                            // target.
                            wide = Mathf.Lerp(wide, rooms[i].start.position.z- Player.self.myTF.position.z+4f, Time.deltaTime * cameraDampSpeed);
                        }
                        else
                        {
                           // Otherwise the current z gap is kept, so the camera stops sliding in
                           // z.
                           wide = thisTF.position.z - Player.self.myTF.position.z;
                        }
                    }
                    break;
                }
            }
        }
        else
        {
            // During a zoom, the zoom's offsets are kept instead of the defaults.
            if (boolnear == false)
            {
                wide = savewide;
                deepth = savedeepth;
            }
        }
       if(Player.self.curIsCollideGround == true)
        {
            if (boolnear == false)
            {
                // Snapping z first means only x and y are eased when not zooming.
                thisTF.position = new Vector3(thisTF.position.x, thisTF.position.y, lookTarget.position.z + wide);
            }
            thisTF.position = Vector3.Lerp(thisTF.position,new Vector3(lookTarget.position.x + deepth, lookTarget.position.y + heigh, lookTarget.position.z + wide),Time.deltaTime*cameraDampSpeed );
        }
        else if(Player.self.curIsCollideWall == true)
        {
            if (boolnear == false)
            {
                thisTF.position = new Vector3(thisTF.position.x, thisTF.position.y, lookTarget.position.z + wide);
            }
            thisTF.position = Vector3.Lerp(thisTF.position, new Vector3(lookTarget.position.x + deepth, lookTarget.position.y + heigh, lookTarget.position.z + wide), Time.deltaTime * cameraDampSpeed * 1.5f);
        }
        else
        {

            if (Player.self.curIsOnRope == true)
            {
                thisTF.position = Vector3.Lerp(thisTF.position, new Vector3(lookTarget.position.x + deepth, lookTarget.position.y + heigh, lookTarget.position.z + wide), Time.deltaTime * cameraDampSpeed * 10);

            }
            else if(Player.self.curIsDisControl == true)
            {
                thisTF.position = Vector3.Lerp(thisTF.position, new Vector3(lookTarget.position.x + deepth, lookTarget.position.y + heigh, lookTarget.position.z + wide), Time.deltaTime * cameraDampSpeed * 10);
            }

            // When the target is outside minH..maxH, the camera is left where it is this frame.
            if (lookTarget.position.y < minH) return;
            if (lookTarget.position.y > maxH) return;
            // When the camera is above its target spot, as when the player falls, it catches up
            // quickly at eight times the rate. Otherwise y is kept, so the camera does not climb
            // with a jump.
            if (lookTarget.position.y + heigh < thisTF.position.y)
            {
                thisTF.position = new Vector3(thisTF.position.x, thisTF.position.y, lookTarget.position.z + wide);
                thisTF.position = Vector3.Lerp(thisTF.position, new Vector3(lookTarget.position.x + deepth, lookTarget.position.y + heigh, lookTarget.position.z + wide), Time.deltaTime * cameraDampSpeed*8);
            }

            else
            {
                thisTF.position = new Vector3(lookTarget.position.x + deepth, thisTF.position.y, lookTarget.position.z + wide);
            }
           

        }
    }

    public void SetMoveToLookTarget()
    {
        thisTF.position = new Vector3(lookTarget.position.x + deepth, lookTarget.position.y + heigh, lookTarget.position.z + wide);
    }

    public void cameraNear()
    {
        StartCoroutine(near());
    }

    IEnumerator near()
    {
        // Multiplied by 4 here and by 0.25 at the end, which restores the rate.
        cameraDampSpeed *= 4;
        boolnear = true;
        // The zoom scales the offsets saved at Start and restores them, so neither an arena's
        // attack depth nor another zoom running changes them.
        deepth = nearScale * savedeepth;
        wide = wideScale * savewide;
        Time.timeScale = timescale;
        // WaitForSeconds runs on scaled time, so 0.9 at time scale 0.4 lasts about 2.25 real
        // seconds.
        yield return new WaitForSeconds(duration);
        Time.timeScale = 1f;
        deepth = savedeepth;
        wide = savewide;
        // A second wait lets the camera ease back before boolnear releases the offsets.
        yield return new WaitForSeconds(duration);
        boolnear = false;
        cameraDampSpeed *= 0.25f;
    }
    

   public void skillCameraOpen(bool isOpen,int view)
    {
        skillCamera.SetActive(isOpen);
        // The overload with a view also sets the skill camera's field of view.
        skillCamera.GetComponent<Camera>().fieldOfView = view;
    }

    public void skillCameraOpen(bool isOpen)
   {
        skillCamera.SetActive(isOpen);
   }

    public void setCameraView(int view)
    {
        Camera.main.fieldOfView = view;
    }

    public void setCameraViewSlerp(int end,float duration)
    {
        slerp = true;
        targetView = end;
    }

    public void shakeScreen()
    {
        // The flag blocks a new shake until both tweens have finished.
        if (isshack == true) return;
        if(isshack ==false)
        {
            isshack = true;
            // Moves up 0.15 over 0.05 s, then down 0.15 from wherever it ended, then clears the
            // flag.
            thisTF.DOLocalMoveY(thisTF.localPosition.y + 0.15f, 0.05f).SetLoops(1, LoopType.Yoyo).OnComplete(() => {
                thisTF.DOLocalMoveY(thisTF.localPosition.y - 0.15f, .05f).SetLoops(1, LoopType.Yoyo).OnComplete(() => {
                    isshack = false;
                    return;
                });

            });
        }

    }
}
