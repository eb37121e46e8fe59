/*
 * Drives one ground enemy. A coroutine picks a random behaviour every few seconds, and Update
 * turns that choice into motion toward or around a randomly chosen player while the enemy is on
 * screen. Player bullets reach Hit through the trigger handler; Hit lowers the EnemyHealth found
 * on this object or a parent and calls Dead once hit points reach zero or less. Dead stops the
 * behaviour loop, knocks the body back, counts the kill on the master client and spawns blood,
 * either locally or on every client by RPC. Movement writes currentState, inputX, inputY and
 * isDashing, and Update reads them each frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemyAlienGround : Photon.MonoBehaviour
{
    private SpriteRenderer sprite;
	/// <summary>
	/// Base speed per axis. Walking uses it as it is and dashing doubles it. Chasing uses only the
	/// x component, as its speed along the line to the player.
	/// </summary>
	public Vector2 velocity = new Vector2(2f, 2.0f);
	public int damage = 1;
	/// <summary>
	/// Velocity last computed in Update. In the chase state it is not recomputed, so the rigidbody
	/// keeps receiving the previous value.
	/// </summary>
	private Vector2 movement;
    private float inputX;
    private float inputY;
    private Rigidbody2D enemyRigidbody2D;
    /// <summary>
    /// Offset from this enemy to its target. It is refreshed on each active frame, and its Atan2
    /// heading in degrees (-180 to 180) is stored in angle for FaceRight and for the knockback in
    /// Dead.
    /// </summary>
    private Vector3 vectorToTarget;
    private float angle;
    private bool facingRight = true;
    private bool isDead = false;
    private bool hited = false;
    private float hitTime = 0.5f;
    private float hitTimeReset = 0.5f;
    private Animator animator;
    private GameObject player;
    /// <summary>
    /// Behaviour chosen by Movement: 0 idle, 1 chase, 2 walk, 3 dash.
    /// </summary>
    private int currentState;
    private bool isVisible;
    public GameObject enemyCollider;
    private bool isDashing;
    private GhostingEffect ghostingEffect;
    private Coroutine movementCoroutine;
    
    
    private void Awake()
    {
        enemyRigidbody2D = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
        sprite = GetComponent<SpriteRenderer>();
    }

	void Start ()
	{
        ghostingEffect = GetComponent<GhostingEffect>();
        // Picks one player at random among those tagged Player. If none are found, player stays
        // null and Update retries every frame.
        GameObject[] pls = GameObject.FindGameObjectsWithTag("Player");
        if (pls.Length > 0)
            player = pls[Random.Range(0, pls.Length)];
        movementCoroutine = StartCoroutine(Movement());
   	}

	void Update ()
	{   
        if (player == null)
        {
            GameObject[] pls = GameObject.FindGameObjectsWithTag("Player");
            if (pls.Length > 0)
                player = pls[Random.Range(0, pls.Length)];
        }
        if ((GetComponent<Renderer>()).IsVisibleFrom(Camera.main))
        {
            isVisible = true;
        }
        else { isVisible = false; }


        // The enemy is steered only while the visibility check passes, it is alive and it has a
        // target. Otherwise no new velocity is set here.
        if (isVisible && !isDead && player != null)
        {
            vectorToTarget = player.transform.position - transform.position;
            angle = Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg;
            FaceRight();
            if (currentState == 1)
            {
                ChasePlayer();
            }
            else if (isDashing)
            {
                // A dash doubles both axes. With velocity (2, 2) and inputs (0.5, -1), the body
                // moves at (2, -4).
                movement = new Vector2(velocity.x * 2 * inputX, velocity.y * 2 * inputY);
            }
            else
            {
                movement = new Vector2(velocity.x * inputX, velocity.y * inputY);
            }
            enemyRigidbody2D.velocity = movement;
        }
        // Once dead, the branch above is skipped, so the velocity is no longer overwritten and the
        // knockback force from Dead can act. Stopping the coroutine keeps it from writing new
        // states.
        if (isDead)
        {
            movement = Vector2.zero;
            if (movementCoroutine != null)
            {
                StopCoroutine(movementCoroutine);
                movementCoroutine = null;
            }
        }
    }

	public void ChasePlayer ()
	{
        // Moves the transform directly, at velocity.x units per second toward the player. At 2
        // units and a 0.02 s frame, that is 0.04 units per frame.
        transform.position += vectorToTarget.normalized * velocity.x * Time.deltaTime;
	}

	/// <summary>
	/// Idles for 4 to 5 seconds first, then loops forever. Each pass picks one of four states with
	/// equal chance, because the integer Random.Range excludes 4, and holds it for a random time.
	/// </summary>
	IEnumerator Movement ()
	{
        inputX = 0;
        inputY = 0;
        animator.SetTrigger("Idle");
        yield return new WaitForSeconds(Random.Range(4f, 5f));
        while (true)
        {
            currentState = Random.Range(0, 4);
            switch (currentState)
            {
                case 0:
                    inputX = 0;
                    inputY = 0;
                    animator.SetTrigger("Idle");
                    yield return new WaitForSeconds(Random.Range(0.2f, 1f));
                    break;
                case 1:
                    // Chasing leaves inputX and inputY unchanged; Update sees currentState 1 and
                    // calls ChasePlayer instead.
                    animator.SetTrigger("Walking");
                    yield return new WaitForSeconds(Random.Range(1f, 3f));
                    break;
                case 2:
                    inputX = Random.Range(-1f, 1f);
                    inputY = Random.Range(-1f, 1f);
                    animator.SetTrigger("Walking");
                    yield return new WaitForSeconds(Random.Range(1f, 3f));
                    break;
                case 3:
                    ghostingEffect.GhostEffect(20, 0.1f);
                    inputX = Random.Range(-1f, 1f);
                    inputY = Random.Range(-1f, 1f);                    
                    // isDashing is cleared after the wait, so the doubled speed lasts only 1.5 to
                    // 2 seconds.
                    isDashing = true;
                    yield return new WaitForSeconds(Random.Range(1.5f, 2f));
                    isDashing = false;
                    break;
            }
        }
	}

    void OnTriggerEnter2D (Collider2D coll)
    {
        // Only player shots hurt. Enemy shots are ignored, and weapon types not listed below do
        // nothing.
        if(coll.gameObject.CompareTag("Bullet") && !isDead)
        {
            Bullet bullet = coll.gameObject.GetComponent<Bullet>();
            if (bullet.isEnemyShot == false)
            {
                switch (bullet.weaponType)
                {
                    case PlayerWeapon.WeaponType.Revolver:
                        Destroy(coll.gameObject);
                        Hit(bullet.damage);
                        break;
                    case PlayerWeapon.WeaponType.MachineGun:
                        Destroy(coll.gameObject);
                        Hit(bullet.damage);
                        break;
                    case PlayerWeapon.WeaponType.Bazooka:
                        Destroy(coll.gameObject);
                        Hit(bullet.damage);
                        break;
                    // The bouncing ball is not destroyed on contact, so it carries on after
                    // dealing damage.
                    case PlayerWeapon.WeaponType.BouncingBall:
                        Hit(bullet.damage);
                        break;
                }
            }
        }
        // Touching a player deals this enemy's damage once for each trigger entry.
        if (coll.gameObject.CompareTag("Player") && !isDead)
        {
            PlayerController player = coll.GetComponent<PlayerController>();
            if (player != null)
            {
                player.DealDamage(damage);
            }
        }
    }
    
    public void Hit(int damage)
    {
        FlashingObject.Instance.MakeObjectFlashSprite(sprite, 6, 0.025f, 0);
        AudioManager.Instance.PlayerHitted();
        // Health is looked up on this object or any parent, so the component may sit on a parent
        // object.
        EnemyHealth enemyHealth = GetComponentInParent<EnemyHealth>();
        if (enemyHealth != null)
        {
            enemyHealth.Damage(damage);
        }
        hited = true;
        hitTime = hitTimeReset;
        // Without an EnemyHealth in the parents the enemy never dies, whatever damage it takes.
        if (enemyHealth != null && enemyHealth.currentHP <= 0)
        {
            Dead();   
        }         
    }

    public void Dead()
    {
        isDead = true;
        animator.SetTrigger("Dead");
        // Pushes the body away from the player with 100 to 799 units of force, using the last
        // heading computed while the enemy was alive.
        KnockBack(angle, Random.Range(100, 800));
        enemyCollider.layer = 11;
        // Only the master client counts the kill, so the shared total rises once per death rather
        // than once per client.
        if (PhotonNetwork.isMasterClient)
        {
            EnemyManager.Instance.IncreaseTotalDeadEnemies();
        }
        if (PhotonNetwork.offlineMode)
        {
            InstantiateBlood();
        }
        else
        {
            // A buffered RPC through the server runs InstantiateBlood on every client, this one
            // included, and on clients that join later.
            photonView.RPC("InstantiateBlood", PhotonTargets.AllBufferedViaServer);
        }
        // Half of all deaths add explosion effects and a camera shake.
        if (Random.Range(0, 2) == 0)
        {
            //using the pool
            AudioManager.Instance.Explosion();
            GameObject pooledPoint = PoolExplosion.Instance.getPooledObject();
            pooledPoint.transform.position = transform.position;
            pooledPoint.SetActive(true);
            Instantiate(Resources.Load ("ExplosionPointLight"), transform.position, Quaternion.identity);
            Instantiate(Resources.Load ("ExplosionParticleSystem"), transform.position, Quaternion.identity);
            Instantiate(Resources.Load ("ExplosionParticleSystem"), transform.position, Quaternion.identity);
            CameraFollow.Instance.ShakeCameraExplosion(0.4f, CameraFollow.Instance.shakeAmountDeadEnemy);
        }
   	}

    /// <summary>
    /// Removes the object locally when offline, otherwise through Photon so that every client drops
    /// it. The engine's one-argument Destroy, used above for bullets, is a separate overload.
    /// </summary>
    public void Destroy ()
    {
        if (PhotonNetwork.offlineMode)
        {
            Destroy(gameObject);
        }
        else
        {
            PhotonNetwork.Destroy(gameObject);
        }
    }

    public void KnockBack (float angle, int force)
    {
        // Rotates the left-pointing unit vector by angle about z, which gives the direction away
        // from the player. For example, angle 0 (player directly right) yields (-1, 0, 0).
        Vector3 v = Quaternion.AngleAxis(angle, Vector3.forward) * -Vector3.right;
        gameObject.GetComponent<Rigidbody2D>().AddForce(v * force);
    }

	public void KnockBackReversi (float angle, int force)
	{
        // Same as KnockBack with the direction flipped, so the push is toward the player.
        Vector3 v =  Quaternion.AngleAxis(angle, Vector3.forward) * Vector3.right;
        gameObject.GetComponent<Rigidbody2D>().AddForce(v * force);
	}

    /// <summary>
    /// Maps the heading to a facing: 0 to 90 and -90 to -1 face right, 90 to 180 and -180 to -90
    /// face left, all with open bounds. Exactly 0, ±90 or 180, or anything between -1 and 0, keeps
    /// the previous facing. A player at offset (-1, 1) gives 135, and the sprite turns to y = 180.
    /// </summary>
    public void FaceRight()
    {
        if (player != null)
        {
            if (angle > 0 && angle < 90)
            {
                facingRight = true;
            }

            if (angle > 90 && angle < 180)
            {
                facingRight = false;
            }

            if (angle < -90 && angle > -180)
            {
                facingRight = false;
            }

            if (angle < -1 && angle > -90)
            {
                facingRight = true;
            }

            if (facingRight)
            {
                transform.eulerAngles = new Vector2(0, 0);
            }
            else
            {
                transform.eulerAngles = new Vector2(0, 180);
            }
        }
        
    }

    /// <summary>
    /// Marked PunRPC so that Dead can invoke it by name on every client.
    /// </summary>
    [PunRPC]
    public void InstantiateBlood ()
    {
        Instantiate (Resources.Load ("BloodGreen"), transform.position, Quaternion.identity);
    }
}
