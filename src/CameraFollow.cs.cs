/*
 * Moves an orthographic 2D camera after the player, leading it toward the crosshair on non-mobile
 * builds, and adds random shake on top. Each Update eases the zoom toward a size taken from
 * GameManager and measures the signed X and Y gap from player to crosshair. It maps each gap
 * through a table of bands to a lead offset, then smooth-damps the camera to the player plus that
 * offset. Other scripts start timed shakes through ShakeCameraBullet and ShakeCameraExplosion,
 * whose flags and countdowns Update reads and clears, or through ShakeCam, which runs a separate
 * decaying coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    /// <summary>
    /// Set in Awake by the first instance to wake; any later instance leaves it unchanged.
    /// </summary>
    public static CameraFollow Instance;
    /// <summary>
    /// When null, Update skips both the lead offset and the smoothing, so the follow target becomes
    /// the origin.
    /// </summary>
    public PlayerController playerController;
    /// <summary>
    /// SmoothDamp's per-axis velocity memory, carried from frame to frame by reference; Start seeds
    /// it with 0.5 on each axis.
    /// </summary>
    private Vector2 velocity;
    /// <summary>
    /// Public shake strengths set in the Inspector; the shake methods in this class take their
    /// amount as arguments instead of reading these.
    /// </summary>
    public float shakeAmountDeadEnemy = 0;
    public float shakeAmountExplosion = 0;
    public float shakeAmountBulletRevolver = 0;
    public float shakeAmountBulletMachineGun = 0;
    public float shakeAmountBulletBazooka = 0;
    /// <summary>
    /// While true, Update offsets the camera each frame by up to shakeBulletAmount on X and Y; the
    /// flag clears itself once shakeBulletTime has run down.
    /// </summary>
    public bool shakeBullet = false;
    public float shakeBulletAmount = 0;
    public float shakeBulletTime = 0;
    public float shakeBulletTimeReset = 0;
    /// <summary>
    /// Has a visible effect only while shakeBullet is also true, and then shakeExplosionAmount
    /// replaces the bullet amount; on its own it only counts down.
    /// </summary>
    public bool shakeExplosion = false;
    public float shakeExplosionAmount = 0;
    public float shakeExplosionTime = 0;
    public float shakeExplosionTimeResetf = 0;

    /// <summary>
    /// Signed crosshair-minus-player gaps on each axis; when the crosshair is missing, the values
    /// from the last frame stay in use.
    /// </summary>
    private float distanceX = 0f;
    private float distanceY = 0f;
    /// <summary>
    /// Lead offsets added to the player position to form the camera target. Only the band tables
    /// change them, so on mobile builds they keep their last values, which are zero if never set.
    /// </summary>
    private float amountX = 0f;
    private float amountY = 0f;

    Camera mainCamera;
    /// <summary>
    /// Smooth time in seconds passed to SmoothDamp; larger values make the camera trail further
    /// behind the player.
    /// </summary>
    public float smooth = 0.3f;
    public float smoothSpeed = 0.3f;

    void Awake()
    {
        // Only the first instance claims the static slot, so a second camera with this script does
        // not replace it.
        if (Instance == null)
        {
            Instance = this;
        }
    }
    void Start()
    {
        velocity = new Vector2(0.5f, 0.5f);
        // Expects a Camera on the same GameObject, because the zoom code in Update uses it every
        // frame.
        mainCamera = GetComponent<Camera>();
        // This is only the starting size: Update lerps from here toward the platform size, so the
        // view zooms over the first frames.
        mainCamera.orthographicSize = 20;
    }

    /// <summary>
    /// Order matters here: the shake step runs after the follow step, so its offset is what stays
    /// on screen this frame, where the follow step would otherwise overwrite it once Time.time
    /// passes 1.
    /// </summary>
    void Update()
    {
        if (GameManager.Instance.isMobileVersion)
        {
            // Closes a share of 5 * deltaTime of the remaining gap each frame. At 60 frames per
            // second that is about 8 percent, so moving from 20 toward 10 gives about 19.17 after
            // one frame. Mathf.Lerp clamps the factor, so frames longer than 0.2 seconds snap
            // straight to the target size.
            mainCamera.orthographicSize = Mathf.Lerp(mainCamera.orthographicSize, GameManager.Instance.orthographicSizeMobile, 5f * Time.deltaTime);
        }
        else
        {
            // Same easing, but toward the PC size.
            mainCamera.orthographicSize = Mathf.Lerp(mainCamera.orthographicSize, GameManager.Instance.orthographicSizePC, 5f * Time.deltaTime);
        }

        // Stays zero when there is no player, which makes the origin the follow target below.
        Vector2 newPos = Vector2.zero;
        // The lead toward the crosshair is computed only on non-mobile builds and only with a
        // player present.
        if (playerController != null && !GameManager.Instance.isMobileVersion)
        {
            if (playerController.playerCrosshair != null)
            {
                // GetDistancePoints returns crosshair minus player, so a positive value means the
                // crosshair is to the right of or above the player.
                distanceX = GetDistancePoints(playerController.transform.position.x, playerController.playerCrosshair.transform.position.x);
                distanceY = GetDistancePoints(playerController.transform.position.y, playerController.playerCrosshair.transform.position.y);
            }

            //Positive X Amount
            if (distanceX >= 0 && distanceX < 0.4f)
            {
                // The bands map the gap to an offset of roughly a third of its size. The first
                // band spans 0 to 0.4 and the second only 0.4 to 0.6; after that each band is 0.3
                // wide and adds 0.1. For example, a gap of 2.5 falls in 2.4 to 2.7 and gives 0.9.
                amountX = 0.1f;
            }
            else if (distanceX >= 0.4f && distanceX < 0.6f)
            {
                // Because this band is narrower than the rest, a gap of 0.5 gives 0.2 while a gap
                // of 0.7 already gives 0.3.
                amountX = 0.2f;
            }
            else if (distanceX >= 0.6f && distanceX < 0.9f)
            {
                amountX = 0.3f;
            }
            else if (distanceX >= 0.9f && distanceX < 1.2f)
            {
                amountX = 0.4f;
            }
            else if (distanceX >= 1.2f && distanceX < 1.5f)
            {
                amountX = 0.5f;
            }
            else if (distanceX >= 1.5f && distanceX < 1.8f)
            {
                amountX = 0.6f;
            }
            else if (distanceX >= 1.8f && distanceX < 2.1f)
            {
                amountX = 0.7f;
            }
            else if (distanceX >= 2.1f && distanceX < 2.4f)
            {
                amountX = 0.8f;
            }
            else if (distanceX >= 2.4f && distanceX < 2.7f)
            {
                amountX = 0.9f;
            }
            else if (distanceX >= 2.7f && distanceX < 3.0f)
            {
                // Each lower bound is inclusive and each upper bound exclusive, so exactly 2.7
                // lands here for 1.0, not in the band before.
                amountX = 1.0f;
            }
            else if (distanceX >= 3.0f && distanceX < 3.3f)
            {
                amountX = 1.1f;
            }
            else if (distanceX >= 3.3f && distanceX < 3.6f)
            {
                amountX = 1.2f;
            }
            else if (distanceX >= 3.6f && distanceX < 3.9f)
            {
                amountX = 1.3f;
            }
            else if (distanceX >= 3.9f && distanceX < 4.2f)
            {
                amountX = 1.4f;
            }
            else if (distanceX >= 4.2f && distanceX < 4.5f)
            {
                amountX = 1.5f;
            }
            else if (distanceX >= 4.5f && distanceX < 4.8f)
            {
                amountX = 1.6f;
            }
            else if (distanceX >= 4.8f && distanceX < 5.1f)
            {
                amountX = 1.7f;
            }
            else if (distanceX >= 5.1f && distanceX < 5.4f)
            {
                amountX = 1.8f;
            }
            else if (distanceX >= 5.4f && distanceX < 5.7f)
            {
                amountX = 1.9f;
            }
            else if (distanceX >= 5.7f && distanceX < 6.0f)
            {
                amountX = 2.0f;
            }
            else if (distanceX >= 6.0f && distanceX < 6.3f)
            {
                amountX = 2.1f;
            }
            else if (distanceX >= 6.3f && distanceX < 6.6f)
            {
                amountX = 2.2f;
            }
            else if (distanceX >= 6.6f && distanceX < 6.9f)
            {
                amountX = 2.3f;
            }
            else if (distanceX >= 6.9f && distanceX < 7.2f)
            {
                amountX = 2.4f;
            }
            else if (distanceX >= 7.2f && distanceX < 7.5f)
            {
                amountX = 2.5f;
            }
            else if (distanceX >= 7.5f && distanceX < 7.8f)
            {
                amountX = 2.6f;
            }
            else if (distanceX >= 7.8f && distanceX < 8.1f)
            {
                amountX = 2.7f;
            }
            else if (distanceX >= 8.1f && distanceX < 8.4f)
            {
                amountX = 2.8f;
            }
            else if (distanceX >= 8.4f && distanceX < 8.7f)
            {
                amountX = 2.9f;
            }
            else if (distanceX >= 8.7f && distanceX < 9f)
            {
                amountX = 3.0f;
            }
            else if (distanceX >= 9f && distanceX < 9.3f)
            {
                amountX = 3.1f;
            }
            else if (distanceX >= 9.3f && distanceX < 9.6f)
            {
                amountX = 3.2f;
            }
            else if (distanceX >= 9.6f && distanceX < 9.9f)
            {
                amountX = 3.3f;
            }
            else if (distanceX >= 9.9f && distanceX < 10.2f)
            {
                amountX = 3.4f;
            }
            else if (distanceX >= 10.2f && distanceX < 10.5f)
            {
                amountX = 3.5f;
            }
            else if (distanceX >= 10.5f && distanceX < 10.8f)
            {
                amountX = 3.6f;
            }
            else if (distanceX >= 10.8f && distanceX < 11.1f)
            {
                amountX = 3.7f;
            }
            else if (distanceX >= 11.1f && distanceX < 11.4f)
            {
                amountX = 3.8f;
            }
            else if (distanceX >= 11.4f && distanceX < 11.7f)
            {
                amountX = 3.9f;
            }
            else if (distanceX >= 11.7f && distanceX < 12.0f)
            {
                amountX = 4.0f;
            }
            else if (distanceX >= 12.0f && distanceX < 12.3f)
            {
                amountX = 4.1f;
            }
            else if (distanceX >= 12.3f && distanceX < 12.6f)
            {
                amountX = 4.2f;
            }
            else if (distanceX >= 12.6f && distanceX < 12.9f)
            {
                amountX = 4.3f;
            }
            else if (distanceX >= 12.9f && distanceX < 13.2f)
            {
                amountX = 4.4f;
            }
            else if (distanceX >= 13.2f && distanceX < 13.5f)
            {
                amountX = 4.5f;
            }
            else if (distanceX >= 13.5f && distanceX < 13.8f)
            {
                amountX = 4.8f;
            }
            else if (distanceX >= 13.8f && distanceX < 14.1f)
            {
                amountX = 4.9f;
            }
            else if (distanceX >= 14.1f && distanceX < 14.4f)
            {
                amountX = 5.0f;
            }
            else if (distanceX >= 14.4f && distanceX < 14.7f)
            {
                amountX = 5.1f;
            }
            else if (distanceX >= 14.7f && distanceX < 15.0f)
            {
                amountX = 5.2f;
            }
            else if (distanceX >= 15.0f && distanceX < 15.3f)
            {
                amountX = 5.3f;
            }
            else if (distanceX >= 15.3f && distanceX < 15.6f)
            {
                amountX = 5.4f;
            }
            else if (distanceX >= 15.6f && distanceX < 15.9f)
            {
                amountX = 5.5f;
            }
            else if (distanceX >= 15.9f)
            {
                // Gaps of 15.9 and beyond are capped here, so the lead to the right never exceeds
                // 5.6 units.
                amountX = 5.6f;
            }

            //Negative X Amount
            if (distanceX <= 0 && distanceX > -0.4f)
            {
                // This chain is checked after the positive one, so a gap of exactly 0 is
                // overwritten here with -0.1. For any positive gap no branch below matches, and
                // the positive value stays.
                amountX = -0.1f;
            }
            else if (distanceX <= -0.4f && distanceX > -0.6f)
            {
                amountX = -0.2f;
            }
            else if (distanceX <= -0.6f && distanceX > -0.9f)
            {
                amountX = -0.3f;
            }
            else if (distanceX <= -0.9f && distanceX > -1.2f)
            {
                amountX = -0.4f;
            }
            else if (distanceX <= -1.2f && distanceX > -1.5f)
            {
                amountX = -0.5f;
            }
            else if (distanceX <= -1.5f && distanceX > -1.8f)
            {
                amountX = -0.6f;
            }
            else if (distanceX <= -1.8f && distanceX > -2.1f)
            {
                amountX = -0.7f;
            }
            else if (distanceX <= -2.1f && distanceX > -2.4f)
            {
                amountX = -0.8f;
            }
            else if (distanceX <= -2.4f && distanceX > -2.7f)
            {
                // This chain mirrors the positive table with the bounds flipped: upper bounds are
                // inclusive and lower bounds exclusive. So -2.4 lands here for -0.9, while -2.7
                // falls to the next band for -1.0.
                amountX = -0.9f;
            }
            else if (distanceX <= -2.7f && distanceX > -3.0f)
            {
                amountX = -1.0f;
            }
            else if (distanceX <= -3.0f && distanceX > -3.3f)
            {
                amountX = -1.1f;
            }
            else if (distanceX <= -3.3f && distanceX > -3.6f)
            {
                amountX = -1.2f;
            }
            else if (distanceX <= -3.6f && distanceX > -3.9f)
            {
                amountX = -1.3f;
            }
            else if (distanceX <= -3.9f && distanceX > -4.2f)
            {
                amountX = -1.4f;
            }
            else if (distanceX <= -4.2f && distanceX > -4.5f)
            {
                amountX = -1.5f;
            }
            else if (distanceX <= -4.5f && distanceX > -4.8f)
            {
                amountX = -1.6f;
            }
            else if (distanceX <= -4.8f && distanceX > -5.1f)
            {
                amountX = -1.7f;
            }
            else if (distanceX <= -5.1f && distanceX > -5.4f)
            {
                amountX = -1.8f;
            }
            else if (distanceX <= -5.4f && distanceX > -5.7f)
            {
                amountX = -1.9f;
            }
            else if (distanceX <= -5.7f && distanceX > -6.0f)
            {
                // A crosshair 5.8 units left of the player gives a distanceX of -5.8, which lands
                // here for a lead of -2.0.
                amountX = -2.0f;
            }
            else if (distanceX <= -6.0f && distanceX > -6.3f)
            {
                amountX = -2.1f;
            }
            else if (distanceX <= -6.3f && distanceX > -6.6f)
            {
                amountX = -2.2f;
            }
            else if (distanceX <= -6.6f && distanceX > -6.9f)
            {
                amountX = -2.3f;
            }
            else if (distanceX <= -6.9f && distanceX > -7.2f)
            {
                amountX = -2.4f;
            }
            else if (distanceX <= -7.2f && distanceX > -7.5f)
            {
                amountX = -2.5f;
            }
            else if (distanceX <= -7.5f && distanceX > -7.8f)
            {
                amountX = -2.6f;
            }
            else if (distanceX <= -7.8f && distanceX > -8.1f)
            {
                amountX = -2.7f;
            }
            else if (distanceX <= -8.1f && distanceX > -8.4f)
            {
                amountX = -2.8f;
            }
            else if (distanceX <= -8.4f && distanceX > -8.7f)
            {
                amountX = -2.9f;
            }
            else if (distanceX <= -8.7f && distanceX > -9.0f)
            {
                amountX = -3.0f;
            }
            else if (distanceX <= -9.0f && distanceX > -9.3f)
            {
                amountX = -3.1f;
            }
            else if (distanceX <= -9.3f && distanceX > -9.6f)
            {
                amountX = -3.2f;
            }
            else if (distanceX <= -9.6f && distanceX > -9.9f)
            {
                amountX = -3.3f;
            }
            else if (distanceX <= -9.9f && distanceX > -10.2f)
            {
                amountX = -3.4f;
            }
            else if (distanceX <= -10.2f && distanceX > -10.5f)
            {
                amountX = -3.5f;
            }
            else if (distanceX <= -10.5f && distanceX > -10.8f)
            {
                amountX = -3.6f;
            }
            else if (distanceX <= -10.8f && distanceX > -11.1f)
            {
                amountX = -3.7f;
            }
            else if (distanceX <= -11.1f && distanceX > -11.4f)
            {
                amountX = -3.8f;
            }
            else if (distanceX <= -11.4f && distanceX > -11.7f)
            {
                amountX = -3.9f;
            }
            else if (distanceX <= -11.7f && distanceX > -12.0f)
            {
                amountX = -4.0f;
            }
            else if (distanceX <= -12.0f && distanceX > -12.3f)
            {
                amountX = -4.1f;
            }
            else if (distanceX <= -12.3f && distanceX > -12.6f)
            {
                amountX = -4.2f;
            }
            else if (distanceX <= -12.6f && distanceX > -12.9f)
            {
                amountX = -4.3f;
            }
            else if (distanceX <= -12.9f && distanceX > -13.2f)
            {
                amountX = -4.4f;
            }
            else if (distanceX <= -13.2f && distanceX > -13.5f)
            {
                amountX = -4.5f;
            }
            else if (distanceX <= -13.5f && distanceX > -13.8f)
            {
                amountX = -4.8f;
            }
            else if (distanceX <= -13.8f && distanceX > -14.1f)
            {
                amountX = -4.9f;
            }
            else if (distanceX <= -14.1f && distanceX > -14.4f)
            {
                amountX = -5.0f;
            }
            else if (distanceX <= -14.4f && distanceX > -14.7f)
            {
                amountX = -5.1f;
            }
            else if (distanceX <= -14.7f && distanceX > -15.0f)
            {
                amountX = -5.2f;
            }
            else if (distanceX <= -15.0f && distanceX > -15.3f)
            {
                amountX = -5.3f;
            }
            else if (distanceX <= -15.3f && distanceX > -15.6f)
            {
                amountX = -5.4f;
            }
            else if (distanceX <= -15.6f && distanceX > -15.9f)
            {
                amountX = -5.5f;
            }
            else if (distanceX <= -15.9f)
            {
                // Gaps at or below -15.9 cap the lead to the left at -5.6.
                amountX = -5.6f;
            }

            //Positive Y Amount
            if (distanceY >= 0 && distanceY < 0.4f)
            {
                // The Y tables repeat the X bands, so vertical lead uses the same scale: a
                // crosshair 1.0 above the player gives 0.4.
                amountY = 0.1f;
            }
            else if (distanceY >= 0.4f && distanceY < 0.6f)
            {
                amountY = 0.2f;
            }
            else if (distanceY >= 0.6f && distanceY < 0.9f)
            {
                amountY = 0.3f;
            }
            else if (distanceY >= 0.9f && distanceY < 1.2f)
            {
                amountY = 0.4f;
            }
            else if (distanceY >= 1.2f && distanceY < 1.5f)
            {
                amountY = 0.5f;
            }
            else if (distanceY >= 1.5f && distanceY < 1.8f)
            {
                amountY = 0.6f;
            }
            else if (distanceY >= 1.8f && distanceY < 2.1f)
            {
                amountY = 0.7f;
            }
            else if (distanceY >= 2.1f && distanceY < 2.4f)
            {
                amountY = 0.8f;
            }
            else if (distanceY >= 2.4f && distanceY < 2.7f)
            {
                amountY = 0.9f;
            }
            else if (distanceY >= 2.7f && distanceY < 3.0f)
            {
                amountY = 1.0f;
            }
            else if (distanceY >= 3.0f && distanceY < 3.3f)
            {
                amountY = 1.1f;
            }
            else if (distanceY >= 3.3f && distanceY < 3.6f)
            {
                amountY = 1.2f;
            }
            else if (distanceY >= 3.6f && distanceY < 3.9f)
            {
                amountY = 1.3f;
            }
            else if (distanceY >= 3.9f && distanceY < 4.2f)
            {
                amountY = 1.4f;
            }
            else if (distanceY >= 4.2f && distanceY < 4.5f)
            {
                amountY = 1.5f;
            }
            else if (distanceY >= 4.5f && distanceY < 4.8f)
            {
                amountY = 1.6f;
            }
            else if (distanceY >= 4.8f && distanceY < 5.1f)
            {
                amountY = 1.7f;
            }
            else if (distanceY >= 5.1f && distanceY < 5.4f)
            {
                amountY = 1.8f;
            }
            else if (distanceY >= 5.4f && distanceY < 5.7f)
            {
                amountY = 1.9f;
            }
            else if (distanceY >= 5.7f && distanceY < 6.0f)
            {
                amountY = 2.0f;
            }
            else if (distanceY >= 6.0f && distanceY < 6.3f)
            {
                amountY = 2.1f;
            }
            else if (distanceY >= 6.3f && distanceY < 6.6f)
            {
                amountY = 2.2f;
            }
            else if (distanceY >= 6.6f && distanceY < 6.9f)
            {
                amountY = 2.3f;
            }
            else if (distanceY >= 6.9f && distanceY < 7.2f)
            {
                amountY = 2.4f;
            }
            else if (distanceY >= 7.2f && distanceY < 7.5f)
            {
                amountY = 2.5f;
            }
            else if (distanceY >= 7.5f && distanceY < 7.8f)
            {
                amountY = 2.6f;
            }
            else if (distanceY >= 7.8f && distanceY < 8.1f)
            {
                amountY = 2.7f;
            }
            else if (distanceY >= 8.1f && distanceY < 8.4f)
            {
                amountY = 2.8f;
            }
            else if (distanceY >= 8.4f && distanceY < 8.7f)
            {
                amountY = 2.9f;
            }
            else if (distanceY >= 8.7f && distanceY < 9.0f)
            {
                // A crosshair 8.8 above the player falls in 8.7 to 9.0 and gives a vertical lead
                // of 3.0.
                amountY = 3.0f;
            }
            else if (distanceY >= 9.0f && distanceY < 9.3f)
            {
                amountY = 3.1f;
            }
            else if (distanceY >= 9.3f && distanceY < 9.6f)
            {
                amountY = 3.2f;
            }
            else if (distanceY >= 9.6f && distanceY < 9.9f)
            {
                amountY = 3.3f;
            }
            else if (distanceY >= 9.9f && distanceY < 10.2f)
            {
                amountY = 3.4f;
            }
            else if (distanceY >= 10.2f && distanceY < 10.5f)
            {
                amountY = 3.5f;
            }
            else if (distanceY >= 10.5f && distanceY < 10.8f)
            {
                amountY = 3.6f;
            }
            else if (distanceY >= 10.8f && distanceY < 11.1f)
            {
                amountY = 3.7f;
            }
            else if (distanceY >= 11.1f && distanceY < 11.4f)
            {
                amountY = 3.8f;
            }
            else if (distanceY >= 11.4f && distanceY < 11.7f)
            {
                amountY = 3.9f;
            }
            else if (distanceY >= 11.7f && distanceY < 12.0f)
            {
                amountY = 4.0f;
            }
            else if (distanceY >= 12.0f && distanceY < 12.3f)
            {
                amountY = 4.1f;
            }
            else if (distanceY >= 12.3f && distanceY < 12.6f)
            {
                amountY = 4.2f;
            }
            else if (distanceY >= 12.6f && distanceY < 12.9f)
            {
                amountY = 4.3f;
            }
            else if (distanceY >= 12.9f && distanceY < 13.2f)
            {
                amountY = 4.4f;
            }
            else if (distanceY >= 13.2f && distanceY < 13.5f)
            {
                amountY = 4.5f;
            }
            else if (distanceY >= 13.5f && distanceY < 13.8f)
            {
                amountY = 4.8f;
            }
            else if (distanceY >= 13.8f && distanceY < 14.1f)
            {
                amountY = 4.9f;
            }
            else if (distanceY >= 14.1f && distanceY < 14.4f)
            {
                amountY = 5.0f;
            }
            else if (distanceY >= 14.4f && distanceY < 14.7f)
            {
                amountY = 5.1f;
            }
            else if (distanceY >= 14.7f && distanceY < 15.0f)
            {
                amountY = 5.2f;
            }
            else if (distanceY >= 15.0f && distanceY < 15.3f)
            {
                amountY = 5.3f;
            }
            else if (distanceY >= 15.3f && distanceY < 15.6f)
            {
                amountY = 5.4f;
            }
            else if (distanceY >= 15.6f && distanceY < 15.9f)
            {
                amountY = 5.5f;
            }
            else if (distanceY >= 15.9f)
            {
                // Caps the upward lead at 5.6.
                amountY = 5.6f;
            }

            //Negative Y Amount
            if (distanceY <= 0 && distanceY > -0.4f)
            {
                // As on X, a vertical gap of exactly 0 ends as -0.1 because this chain runs
                // second.
                amountY = -0.1f;
            }
            else if (distanceY <= -0.4f && distanceY > -0.6f)
            {
                amountY = -0.2f;
            }
            else if (distanceY <= -0.6f && distanceY > -0.9f)
            {
                amountY = -0.3f;
            }
            else if (distanceY <= -0.9f && distanceY > -1.2f)
            {
                amountY = -0.4f;
            }
            else if (distanceY <= -1.2f && distanceY > -1.5f)
            {
                amountY = -0.5f;
            }
            else if (distanceY <= -1.5f && distanceY > -1.8f)
            {
                amountY = -0.6f;
            }
            else if (distanceY <= -1.8f && distanceY > -2.1f)
            {
                amountY = -0.7f;
            }
            else if (distanceY <= -2.1f && distanceY > -2.4f)
            {
                amountY = -0.8f;
            }
            else if (distanceY <= -2.4f && distanceY > -2.7f)
            {
                amountY = -0.9f;
            }
            else if (distanceY <= -2.7f && distanceY > -3.0f)
            {
                amountY = -1.0f;
            }
            else if (distanceY <= -3.0f && distanceY > -3.3f)
            {
                amountY = -1.1f;
            }
            else if (distanceY <= -3.3f && distanceY > -3.6f)
            {
                amountY = -1.2f;
            }
            else if (distanceY <= -3.6f && distanceY > -3.9f)
            {
                amountY = -1.3f;
            }
            else if (distanceY <= -3.9f && distanceY > -4.2f)
            {
                amountY = -1.4f;
            }
            else if (distanceY <= -4.2f && distanceY > -4.5f)
            {
                amountY = -1.5f;
            }
            else if (distanceY <= -4.5f && distanceY > -4.8f)
            {
                amountY = -1.6f;
            }
            else if (distanceY <= -4.8f && distanceY > -5.1f)
            {
                amountY = -1.7f;
            }
            else if (distanceY <= -5.1f && distanceY > -5.4f)
            {
                amountY = -1.8f;
            }
            else if (distanceY <= -5.4f && distanceY > -5.7f)
            {
                amountY = -1.9f;
            }
            else if (distanceY <= -5.7f && distanceY > -6.0f)
            {
                amountY = -2.0f;
            }
            else if (distanceY <= -6.0f && distanceY > -6.3f)
            {
                amountY = -2.1f;
            }
            else if (distanceY <= -6.3f && distanceY > -6.6f)
            {
                amountY = -2.2f;
            }
            else if (distanceY <= -6.6f && distanceY > -6.9f)
            {
                amountY = -2.3f;
            }
            else if (distanceY <= -6.9f && distanceY > -7.2f)
            {
                amountY = -2.4f;
            }
            else if (distanceY <= -7.2f && distanceY > -7.5f)
            {
                amountY = -2.5f;
            }
            else if (distanceY <= -7.5f && distanceY > -7.8f)
            {
                amountY = -2.6f;
            }
            else if (distanceY <= -7.8f && distanceY > -8.1f)
            {
                amountY = -2.7f;
            }
            else if (distanceY <= -8.1f && distanceY > -8.4f)
            {
                amountY = -2.8f;
            }
            else if (distanceY <= -8.4f && distanceY > -8.7f)
            {
                amountY = -2.9f;
            }
            else if (distanceY <= -8.7f && distanceY > -9.0f)
            {
                amountY = -3.0f;
            }
            else if (distanceY <= -9.0f && distanceY > -9.3f)
            {
                amountY = -3.1f;
            }
            else if (distanceY <= -9.3f && distanceY > -9.6f)
            {
                amountY = -3.2f;
            }
            else if (distanceY <= -9.6f && distanceY > -9.9f)
            {
                amountY = -3.3f;
            }
            else if (distanceY <= -9.9f && distanceY > -10.2f)
            {
                amountY = -3.4f;
            }
            else if (distanceY <= -10.2f && distanceY > -10.5f)
            {
                amountY = -3.5f;
            }
            else if (distanceY <= -10.5f && distanceY > -10.8f)
            {
                amountY = -3.6f;
            }
            else if (distanceY <= -10.8f && distanceY > -11.1f)
            {
                amountY = -3.7f;
            }
            else if (distanceY <= -11.1f && distanceY > -11.4f)
            {
                amountY = -3.8f;
            }
            else if (distanceY <= -11.4f && distanceY > -11.7f)
            {
                amountY = -3.9f;
            }
            else if (distanceY <= -11.7f && distanceY > -12.0f)
            {
                amountY = -4.0f;
            }
            else if (distanceY <= -12.0f && distanceY > -12.3f)
            {
                amountY = -4.1f;
            }
            else if (distanceY <= -12.3f && distanceY > -12.6f)
            {
                amountY = -4.2f;
            }
            else if (distanceY <= -12.6f && distanceY > -12.9f)
            {
                amountY = -4.3f;
            }
            else if (distanceY <= -12.9f && distanceY > -13.2f)
            {
                amountY = -4.4f;
            }
            else if (distanceY <= -13.2f && distanceY > -13.5f)
            {
                amountY = -4.5f;
            }
            else if (distanceY <= -13.5f && distanceY > -13.8f)
            {
                amountY = -4.8f;
            }
            else if (distanceY <= -13.8f && distanceY > -14.1f)
            {
                amountY = -4.9f;
            }
            else if (distanceY <= -14.1f && distanceY > -14.4f)
            {
                amountY = -5.0f;
            }
            else if (distanceY <= -14.4f && distanceY > -14.7f)
            {
                amountY = -5.1f;
            }
            else if (distanceY <= -14.7f && distanceY > -15.0f)
            {
                amountY = -5.2f;
            }
            else if (distanceY <= -15.0f && distanceY > -15.3f)
            {
                amountY = -5.3f;
            }
            else if (distanceY <= -15.3f && distanceY > -15.6f)
            {
                amountY = -5.4f;
            }
            else if (distanceY <= -15.6f && distanceY > -15.9f)
            {
                amountY = -5.5f;
            }
            else if (distanceY <= -15.9)
            {
                // Caps the downward lead at -5.6.
                amountY = -5.6f;
            }
        }

        if (playerController != null)
        {
            // Each axis moves toward player plus lead with smooth time `smooth`, updating velocity
            // in place. SmoothDamp starts from the current transform position, so any shake offset
            // left from the previous frame is eased out as well, not snapped back.
            newPos.x = Mathf.SmoothDamp(transform.position.x, playerController.transform.position.x + amountX, ref velocity.x, smooth);
            newPos.y = Mathf.SmoothDamp(transform.position.y, playerController.transform.position.y + amountY, ref velocity.y, smooth);
        }

        // Keeps the camera's own Z so that the 2D follow does not change its depth.
        Vector3 target = new Vector3(newPos.x, newPos.y, transform.position.z);
        // Vector3.Slerp clamps t to 0..1. During the first second after the game starts the step
        // is only partial; from then on the camera lands exactly on the smoothed target each
        // frame.
        transform.position = Vector3.Slerp(transform.position, target, Time.time);

        // Read after the follow step, so when this object is the main camera the shake is centred
        // on this frame's followed position.
        Vector3 originalCamPos = Camera.main.transform.position;
        //Shake Effect
        if (shakeBullet && !shakeExplosion)
        {
            // Each axis draws its own insideUnitSphere sample, so the X and Y offsets each stay
            // within plus or minus shakeBulletAmount. Z is forced to -10 rather than keeping the
            // follow depth.
            Vector3 shakePos = new Vector3(originalCamPos.x + UnityEngine.Random.insideUnitSphere.x * shakeBulletAmount,
                                            originalCamPos.y + UnityEngine.Random.insideUnitSphere.y * shakeBulletAmount,
                                            -10f);
            this.transform.localPosition = shakePos;
        }
        if (shakeBullet && shakeExplosion)
        {
            // With both flags set, the explosion amount is used in place of the bullet amount.
            Vector3 shakePos = new Vector3(originalCamPos.x + UnityEngine.Random.insideUnitSphere.x * shakeExplosionAmount,
                                            originalCamPos.y + UnityEngine.Random.insideUnitSphere.y * shakeExplosionAmount,
                                            -10f);
            this.transform.localPosition = shakePos;
        }
        // Both countdowns run every frame and go negative when idle, and a new call resets them.
        // Because the flag is cleared only after the shake above, a shake lasts at least one frame
        // even when started with a time of 0.
        shakeBulletTime -= Time.deltaTime;
        if (shakeBullet && shakeBulletTime <= 0)
        {
            shakeBullet = false;
        }
        shakeExplosionTime -= Time.deltaTime;
        // Clearing the explosion flag alone drops the shake back to the bullet amount if
        // shakeBullet is still running.
        if (shakeExplosion && shakeExplosionTime <= 0)
        {
            shakeExplosion = false;
        }
    }

    /// <summary>
    /// Starts or restarts a bullet shake. Repeated calls overwrite the remaining time and amount
    /// rather than adding to them; the parameters shadow the fields, hence the this. prefix.
    /// </summary>
    public void ShakeCameraBullet(float shakeBulletTime, float shakeBulletAmount)
    {
        shakeBullet = true;
        this.shakeBulletTime = shakeBulletTime;
        this.shakeBulletAmount = shakeBulletAmount;
    }
    /// <summary>
    /// Sets the explosion flag and values, which show on screen only while shakeBullet is also
    /// true.
    /// </summary>
    public void ShakeCameraExplosion(float shakeExplosionTime, float shakeExplosionAmount)
    {
        shakeExplosion = true;
        this.shakeExplosionTime = shakeExplosionTime;
        this.shakeExplosionAmount = shakeExplosionAmount;
    }

    /// <summary>
    /// Runs the decaying shake as a coroutine on this component, separate from the flag-based shake
    /// in Update. Calling it again starts a second coroutine alongside any that are still running.
    /// </summary>
    public void ShakeCam(float shakeDuration, float shakeMagnitude)
    {
        StartCoroutine(Shake(shakeDuration, shakeMagnitude));
    }

    /// <summary>
    /// Shakes Camera.main around the position it had when the coroutine began, with one random
    /// offset per frame, then puts it back there.
    /// </summary>
    private IEnumerator Shake(float shakeDuration, float shakeMagnitude)
    {
        float elapsed = 0.0f;

        // Captured once: the last line restores this exact position, replacing wherever
        // Camera.main was moved to during the shake.
        Vector3 originalCamPos = Camera.main.transform.position;

        // If shakeDuration is 0 or negative the loop never runs, and the camera is set back to the
        // captured position at once.
        while (elapsed < shakeDuration)
        {
            elapsed += Time.deltaTime;

            float percentComplete = elapsed / shakeDuration;
            // The damper stays at 1 for the first three quarters of the shake, then falls linearly
            // to 0. At percentComplete 0.5 it is 1, at 0.875 it is 0.5, and at 1.0 it is 0.
            float damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);

            // map value to [-1, 1]
            float x = UnityEngine.Random.value * 2.0f - 1.0f;
            float y = UnityEngine.Random.value * 2.0f - 1.0f;
            // Each axis offset is therefore at most shakeMagnitude times damper in either
            // direction.
            x *= shakeMagnitude * damper;
            y *= shakeMagnitude * damper;

            // Z keeps the captured depth, whereas the flag-based shake in Update forces it to -10.
            Camera.main.transform.position = new Vector3(originalCamPos.x + x, originalCamPos.y + y, originalCamPos.z);

            // Yielding null resumes the loop on the next frame, so elapsed grows by one deltaTime
            // per frame.
            yield return null;
        }

        Camera.main.transform.position = originalCamPos;
    }
    private float GetDistance(GameObject target, GameObject player)
    {
        // Returns 0 rather than throwing when either object is missing. Vector2.Distance drops Z
        // through the implicit conversion, so only the planar gap counts.
        if (target == null || player == null) return 0;
        return Vector2.Distance(target.transform.position, player.transform.position);
    }
    private float GetDistancePoints(float pointA, float pointB)
    {
        // The result is signed, not absolute: GetDistancePoints(2, 5) is 3 and
        // GetDistancePoints(5, 2) is -3. This sign is what lets Update choose between the positive
        // and negative band tables.
        return pointB - pointA;
    }
    public Vector3 CenterOfVectors(Vector3[] vectors)
    {
        Vector3 sum = Vector3.zero;
        // Null or empty input returns the zero vector instead of dividing by a length of zero.
        if (vectors == null || vectors.Length == 0)
        {
            return sum;
        }

        foreach (Vector3 vec in vectors)
        {
            sum += vec;
        }
        // Returns the arithmetic mean: for (0,0,0) and (2,4,0) the sum is (2,4,0) and the result
        // is (1,2,0).
        return sum / vectors.Length;
    }
}
