/*
 * Drives one networked player. The owning client reads input, moves the body through Move in
 * FixedUpdate, aims a crosshair (mouse or gamepad on PC, right stick on mobile) and fires through
 * playerWeapon, while every copy animates and depth-sorts its sprite. Bullet triggers flow through
 * DealDamage to Dead, which shows a game-over canvas; restarting destroys all players, disconnects
 * and loads the menu. Health is the only state streamed over Photon: the owner writes it and the
 * other copies read it. HUD pieces, the camera follow and the mobile joystick are looked up or
 * created lazily in Update because they may not exist yet when Start runs.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using InControl;

public class PlayerController : Photon.MonoBehaviour
{
    /// <summary>
    /// Health restored by Respawn and by both restart paths; the health field starts at the same
    /// value.
    /// </summary>
    public const int maxHealth = 10;
    /// <summary>
    /// Set in Start only on the owning client when IsLocalPlayer is true, so it points at the last
    /// such player to start.
    /// </summary>
    public static PlayerController localPlayerController;
    public Sprite healthPadImage;
    public GameObject CrosshairPrefab;
    public PlayerWeapon playerWeapon;

    private Vector2 movement;
    public Vector3 mousePositionWorldPoint;

    public GameObject playerCrosshairGO;

    public PlayerCrosshair playerCrosshair;
    private Animator animator;
    private float velocity;
    public float angleToShoot;

    private SpriteRenderer sprite;
    public int sortingOrderPlayer;
    /// <summary>
    /// Sprite height in hundredths of a world unit, rounded; a sprite 0.64 units tall gives 64.
    /// </summary>
    private int spriteBoundSizeY;

    private PlayerTextFollow playerHealthFollow;

    /// <summary>
    /// Cleared on respawn and restart so Update searches for the CameraFollow again and reattaches
    /// this player.
    /// </summary>
    public bool cameraFollowAttached;

    Rigidbody2D playerRigidbody2D;

    public bool loadedHud;
    [HideInInspector]
    public bool isDead;

    public TouchController touchController;
    public TouchZone zoneFire;
    public TouchZone zonePause;
    public GameObject joystickGO;

    private Image currentHealthPadImage;
    private Text currentHealthText;

    public bool IsLocalPlayer = true;
    public float speed = 4f;
    private bool facingRight;
    private bool facingFront;
    public int health = 10;

    public PlayerController()
    {
      facingRight = true;
      facingFront = true;
    }

    /// <summary>
    /// On PC the aiming branch of Update reads Actions.Device and TargetMove directly, so Actions
    /// must be set before the owner's first Update.
    /// </summary>
    public PlayerActions Actions { get; set; }

    public int Health {
      get { return health; }
    }

    void Awake()
    {
      // Kept across scene loads, which is why DestroyPlayers destroys every player before the menu
      // loads.
      DontDestroyOnLoad(gameObject);
    }

    // Use this for initialization
    void Start()
    {
      playerRigidbody2D = GetComponent<Rigidbody2D>();
      animator = GetComponent<Animator>();
      sprite = GetComponent<SpriteRenderer>();
      spriteBoundSizeY = Mathf.RoundToInt(sprite.bounds.size.y * 100);

      // Only the owning client registers itself, creates the crosshair and hooks up the camera;
      // remote copies only cache their components.
      if (photonView.isMine) { 
        if (IsLocalPlayer) {
          localPlayerController = this;
        }

        if (PhotonNetwork.offlineMode) {
          InstantiatePointLight();
        } else {
          // Buffered via the server so clients that join later also create this player's light.
          photonView.RPC("InstantiatePointLight", PhotonTargets.AllBufferedViaServer);
        }

        if (!GameManager.Instance.isMobileVersion) {
            CreateCrosshair();
        }

        // The camera may not exist yet; Update keeps retrying until cameraFollowAttached is set.
        if (GameObject.Find("CameraFollow") != null && GameObject.Find("CameraFollow").GetComponent<CameraFollow>() != null) {
          GameObject.Find("CameraFollow").GetComponent<CameraFollow>().playerController = this;
        }
      }
    }

    void FixedUpdate()
    {
      // Animator
      if (animator != null) {
        // Runs on every copy, before the ownership check, so remote players animate too. Velocity
        // and facing are not streamed in SerializeState, so remote copies only show values set
        // locally.
        animator.SetFloat("Velocity", velocity);

        animator.SetBool("FacingFront", facingFront);
      }

      if(!photonView.isMine) { 
        return;
      }

      // Mobile path: the left stick drives movement, scaled by 1.2, and sets facing from the stick
      // angle.
      if (touchController != null && GameManager.Instance.isMobileVersion) {

        TouchStick leftStick = touchController.GetStick(0);
        if (leftStick.Pressed()) {
          Move(leftStick.GetVec().x * 1.2f, leftStick.GetVec().y * 1.2f);

          // Stick angles from 0 to 180 face right with no Y rotation; any other angle flips the
          // body 180 degrees about Y. Angles from -90 to 90 also set facingFront to false.
          if (leftStick.GetAngle() >= 0 && leftStick.GetAngle() <= 180) {
            facingRight = true;
            this.transform.eulerAngles = new Vector2(0, 0);
          } else {
            facingRight = false;
            this.transform.eulerAngles = new Vector2(0, 180);
          }

          if (leftStick.GetAngle() >= -90 && leftStick.GetAngle() <= 90) {
            facingFront = false;
          } else {
            facingFront = true;
          }
        } else {
          Move(0, 0);
        }
      }
      // PC path, and also mobile before the joystick exists: Actions.Rotate is the movement axis,
      // and without Actions the player is held still.
      if (touchController == null || !GameManager.Instance.isMobileVersion) {
        if (Actions != null) {
          Move(Actions.Rotate.X, Actions.Rotate.Y);
        } else {
          Move(0, 0);
        }
      }
    }

    // Update is called once per frame
    void Update()
    {
      if(!photonView.isMine) { 
        return;
      }
      // Retried every frame until found, since the CameraFollow may be created after Start.
      if(!cameraFollowAttached && GameObject.Find("CameraFollow") != null && GameObject.Find("CameraFollow").GetComponent<CameraFollow>() != null) {
        GameObject.Find("CameraFollow").GetComponent<CameraFollow>().playerController = this;
        cameraFollowAttached = true;
      }
      // HUD slot 0 is bound once it appears: the pad gets this player's sprite and the text gets
      // the current health.
      if(currentHealthPadImage == null && GameObject.Find("HudHealthPadImage0") != null) {
        currentHealthPadImage = GameObject.Find("HudHealthPadImage0").GetComponent<Image>();
        if(currentHealthPadImage != null) {
          currentHealthPadImage.sprite = healthPadImage;
        }
      }
      if(currentHealthText == null && GameObject.Find("HudHealthText0") != null) {
        currentHealthText = GameObject.Find("HudHealthText0").GetComponent<Text>();
        if(currentHealthText != null) {
          currentHealthText.text = health.ToString();
        }
      }

      // The joystick is loaded from Resources on the first owner Update; zone 0 becomes
      // release-weapon and zone 5 becomes pause.
      if(GameManager.Instance.isMobileVersion && touchController == null) {
        joystickGO = (GameObject)Instantiate(Resources.Load("Joystick"), Vector2.zero, Quaternion.identity);
        touchController = joystickGO.GetComponent<TouchController>();
        if(touchController != null) {
          zoneFire = touchController.GetZone(0);
          zonePause = touchController.GetZone(5);
        }
      }

      if (!GameManager.Instance.isMobileVersion)
      {
        // The crosshair root is snapped to the player each frame, and its PlayerCrosshair child is
        // then moved by mouse or stick.
        if(playerCrosshairGO != null) {
          playerCrosshairGO.transform.position = new Vector2(transform.position.x, transform.position.y);
        }
        // With no active device the mouse is used: its screen position is converted to world space
        // and the crosshair clamps it to the view.
        if (Actions.Device == null)
        {
          Vector3 mp = Input.mousePosition;
          Vector3 mousePositionInGameWorld = Camera.main.ScreenToWorldPoint(Input.mousePosition);
          playerCrosshair.MoveByMouse(mousePositionInGameWorld.x, mousePositionInGameWorld.y);
        }
        else
        {
          // Gamepad: the stick moves the crosshair step by step, at most 0.5 units per frame on
          // each axis at full tilt.
          playerCrosshair.MoveByJoystickController(Actions.TargetMove.X, Actions.TargetMove.Y, 0.5f);
        }

        if(playerCrosshairGO != null) {
          // Facing follows the crosshair: a crosshair right of the player faces right, and one
          // above faces away from the camera. angleToShoot is recomputed from the two positions.
          if (playerCrosshair.transform.position.x > transform.position.x)
          {
            facingRight = true;
            this.transform.eulerAngles = new Vector2(0, 0);
          }
          else
          {
            facingRight = false;
            this.transform.eulerAngles = new Vector2(0, 180);
          }

          if (playerCrosshair.transform.position.y > transform.position.y)
          {
            facingFront = false;
          }
          else
          {
            facingFront = true;
          }

          angleToShoot = Angle.GetAngle(transform.position, playerCrosshair.transform.position);
        }
      }

      if (Actions != null)
      {
        // Attack uses IsPressed, so holding the button keeps firing; release uses WasPressed, so
        // one press drops the weapon once.
        if (Actions.Attack.IsPressed && !isDead && !GameManager.Instance.isMobileVersion)
        {
          playerWeapon.Attack(angleToShoot);
        }

        if (Actions.ReleaseWeapon.WasPressed && !isDead && !GameManager.Instance.isMobileVersion)
        {
          playerWeapon.ReleaseWeapon(transform.position, 0);
        }

        // While dead, the restart action ends the match and returns to the menu.
        if (isDead)
        {
          if (Actions.RestartGame)
          {
            RestartGame();
          }
        }
      }

      // Mobile: the right stick aims and fires in its direction, zone 0 drops the weapon and zone
      // 5 toggles the menu.
      if (touchController != null && !isDead && GameManager.Instance.isMobileVersion)
      {
        TouchStick rightStick = touchController.GetStick(1);
        if(rightStick.Pressed()) {
          angleToShoot = AngleFromVector(new Vector2(rightStick.GetVec().x, rightStick.GetVec().y));
          playerWeapon.Attack(angleToShoot);
        }

        if(zoneFire.JustUniPressed()) {
          playerWeapon.ReleaseWeapon(transform.position, 0);
        }

        if(zonePause.JustUniPressed()) {
          MenuManager.Instance.ShowHideMenu();
        }
      }
    }

    void LateUpdate() {
      // Sprites lower on screen draw on top: the screen y of the sprite's bottom edge is negated.
      // A bottom at y 300 gets order -300 and draws over one at 400, which gets -400.
      sortingOrderPlayer = (int)Camera.main.WorldToScreenPoint(sprite.bounds.min).y * -1;
      sprite.sortingOrder = sortingOrderPlayer;
    }

    /// <summary>
    /// Direction in degrees, counterclockwise from +X: (0,1) gives 90 and (-1,0) gives 180. A zero
    /// vector stays zero after Normalize and gives 0.
    /// </summary>
    private float AngleFromVector(Vector2 v) {
      v.Normalize();
      float ang = Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg - 0;
      return ang;
    }

    // Local
    public void Move(float inputX, float inputY)
    {
      // velocity is the sum of absolute inputs and serves only as the animator value and the
      // moving test. The body moves at speed times input, so input (0.5, -1) with speed 4 gives
      // (2, -4). Dead players are held at zero.
      if (!isDead)
      {
        velocity = Mathf.Abs(inputX) + Mathf.Abs(inputY);
        if (velocity > 0)
        {
          movement = new Vector2(speed * inputX, speed * inputY);
          playerRigidbody2D.velocity = movement;
        }
        else
        {
          playerRigidbody2D.velocity = Vector2.zero;
        }
      }
      else
      {
        playerRigidbody2D.velocity = Vector2.zero;
      }
    }

    // Local core
    public void DealDamage(int damage)
    {
      // Ignored once dead, so Dead runs only once. Health can go below zero: 1 minus 3 gives -2,
      // which still triggers Dead.
      if (!isDead)
      {
        health -= damage;

        if (playerHealthFollow != null) {
          playerHealthFollow.textToShow = health.ToString();
        }

        if (currentHealthText != null) {
          currentHealthText.text = health.ToString();
        }

        FlashingObject.Instance.MakeObjectFlashSprite(sprite, stepCount: 6, timePerStep: 0.025f, colorType: 0);
        AudioManager.Instance.PlayerHitted();

        if (health <= 0)
        {
          Dead();
        }
      }
    }

    /// <summary>
    /// Same flash and hit sound as DealDamage, but health is unchanged and Dead never runs.
    /// </summary>
    public void DealDamageFake() {
      if (!isDead) {
        FlashingObject.Instance.MakeObjectFlashSprite(sprite, stepCount: 6, timePerStep: 0.025f, colorType: 0);
        AudioManager.Instance.PlayerHitted();
      }
    }

    void Respawn()
    {
      // Places the player within 0.2 units of the origin with rotation reset, and restores layer 8
      // from the death layer.
      transform.position = new Vector2(UnityEngine.Random.Range(-0.2f, 0.2f), UnityEngine.Random.Range(-0.2f, 0.2f));
      transform.rotation = Quaternion.identity;

      isDead = false;
      gameObject.layer = 8;
      loadedHud = false;
      cameraFollowAttached = false;
      health = maxHealth;

      if (playerHealthFollow != null) {
          playerHealthFollow.textToShow = health.ToString();
      }
    }

    // Local
    public void Dead()
    {
      // Pausing is disabled so the game-over screen cannot be covered by the menu.
      // Dead also runs on the copies that other clients see, and those clients play on.
      if(photonView.isMine) {
        MenuManager.Instance.canPause = false;
      }
      // Dead players move to layer 11; Respawn and both restart paths set it back to 8.
      isDead = true;

      gameObject.layer = 11;

      animator.SetTrigger("Dead");

      AudioManager.Instance.PlayerDead();

      // The weapon is dropped at the body along the last aim angle.
      playerWeapon.ReleaseWeapon(gameObject.transform.position, angleToShoot);

      Destroy(playerCrosshairGO);

      GameOver();

      // Mobile owners return to the menu automatically after three seconds; on PC the restart
      // action in Update does this.
      if(GameManager.Instance.isMobileVersion && photonView.isMine) {
        StartCoroutine(RestartGameCoroutine());
      }
    }

    /// <summary>
    /// Waits three seconds, then calls Respawn.
    /// </summary>
    IEnumerator RespawnCoroutine()
    {
      yield return new WaitForSeconds(3f);
      Respawn();
    }

    void GameOver()
    {
      // Only the owner sees a game-over canvas, chosen by platform.
      if(photonView.isMine) {
        if(GameManager.Instance.isMobileVersion) {
          Instantiate(Resources.Load("CanvasGameOverMobile"), Vector2.zero, Quaternion.identity);
        } else {
          Instantiate(Resources.Load("CanvasGameOverPC"), Vector2.zero, Quaternion.identity);
        }
      }
    }

    void RestartGame()
    {
      // State is reset before all players are destroyed, the client disconnects and the menu level
      // loads.
      isDead = false;
      gameObject.layer = 8;
      loadedHud = false;
      cameraFollowAttached = false;
      health = maxHealth;

      DestroyPlayers();
      PhotonNetwork.Disconnect();
      PhotonNetwork.LoadLevel("MainMenu");
    }


    IEnumerator RestartGameCoroutine() {
      // The player stays dead where it fell until the menu loads.
      yield return new WaitForSeconds(3f);

      // Value reset
      isDead = false;
      gameObject.layer = 8;
      loadedHud = false;
      cameraFollowAttached = false;
      health = maxHealth;

      DestroyPlayers();
      PhotonNetwork.Disconnect();
      PhotonNetwork.LoadLevel("MainMenu");
    }


    /// <summary>
    /// Every player and its crosshair survive scene loads, so all of them are destroyed before the
    /// menu loads, not only the one that restarts.
    /// </summary>
    public static void DestroyPlayers()
    {
      // Each Player-tagged object must carry a PlayerController. Its crosshair is a separate
      // object, so it is destroyed alongside the player.
      foreach (GameObject player in GameObject.FindGameObjectsWithTag("Player")) {
        Destroy(player.GetComponent<PlayerController>().playerCrosshairGO);
        Destroy(player);
      }
    }

    void CreateCrosshair()
    {
      // The crosshair prefab is spawned as its own object, and its PlayerCrosshair is linked back
      // to this player, which the move methods need before they can check isDead.
      playerCrosshairGO = Instantiate(CrosshairPrefab) as GameObject;
      playerCrosshairGO.name = "Crosshair";
      PlayerCrosshair playerCrosshair = playerCrosshairGO.GetComponentInChildren<PlayerCrosshair>();
      playerCrosshair.OnCrosshairCreated(this);
      this.playerCrosshair = playerCrosshair;
    }

    [PunRPC]
    public void InstantiatePointLight() {
      // Runs on every client that receives the RPC, so each client creates its own light that
      // follows this player.
      GameObject go = (GameObject)Instantiate(Resources.Load("PointLightFollow"), this.transform.position, Quaternion.identity);
      PointLightFollow pointLightFollow = go.GetComponent<PointLightFollow>();
      pointLightFollow.playerController = this;
    }

    [PunRPC]
    public void InstantiatePlayerName(string playerName) {
      GameObject go = (GameObject)Instantiate(Resources.Load("PlayerNameFollow"), this.transform.position, Quaternion.identity);
      // The label is parented under CanvasText, and PlayerTextFollow keeps it over the player.
      go.transform.parent = GameObject.Find("CanvasText").transform;
      PlayerTextFollow playerTextFollow = go.GetComponent<PlayerTextFollow>();
      playerTextFollow.playerController = this;
      playerTextFollow.textToShow = playerName;
    }

    [PunRPC]
    public void InstantiatePlayerHealth(string playerHealth) {
      GameObject go = (GameObject)Instantiate(Resources.Load("PlayerHealthFollow"), this.transform.position, Quaternion.identity);
      go.transform.parent = GameObject.Find("CanvasText").transform;
      PlayerTextFollow tempPlayerHealthFollow = go.GetComponent<PlayerTextFollow>();
      // Kept so DealDamage, Respawn and SerializeState can update the health label.
      playerHealthFollow = tempPlayerHealthFollow;
      playerHealthFollow.playerController = this;
      playerHealthFollow.textToShow = playerHealth;
    }

    public void KnockBack(float angle, int force)
    {
      // Pushes opposite the angle, since -X is rotated by the angle about Z: angle 0 pushes toward
      // -X and angle 90 toward -Y, scaled by force.
      Vector3 forceAngle = Quaternion.AngleAxis(angle, Vector3.forward) * -Vector3.right;
      GetComponent<Rigidbody2D>().AddForce(forceAngle * force);
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
      // Any bullet damages this copy, whichever client owns it, and the bullet is destroyed.
      if (coll.gameObject.CompareTag("Bullet") && !isDead)
      {
        Bullet b = coll.gameObject.GetComponent<Bullet>();
        DealDamage(b.damage);
        Destroy(coll.gameObject);
      }
    }

    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
      SerializeState(stream, info);
    }

    void SerializeState(PhotonStream stream, PhotonMessageInfo info)
    {
      // The owner sends its health; other copies overwrite theirs with the received value and
      // refresh the floating label only when it changed.
      if (stream.isWriting)
      {
        // Our player
        stream.SendNext((object)this.health);
      }
      else
      {
        // Remote player
        float tempHealth = health;
        health = (int)stream.ReceiveNext();
        if(health != tempHealth && playerHealthFollow != null) {
          playerHealthFollow.textToShow = health.ToString();
        }
      }
    }
}
