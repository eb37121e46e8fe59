/*
 * Drives one worm enemy that wanders without chasing. A coroutine alternates at random between
 * standing still and walking in a random direction, and Update turns those inputs into rigidbody
 * velocity while the worm is on screen, alive and has a target. Player bullets reach Hit, which
 * lowers the EnemyHealth on this object or a parent and calls Dead at zero or less. Dead stops the
 * loop, knocks the body back, counts the kill on the master client and spawns blood locally or by
 * RPC.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemyWorm : Photon.MonoBehaviour
{
    private SpriteRenderer sprite;
    /// <summary>
    /// Maximum speed per axis; each axis is scaled by an input from -1 to 1.
    /// </summary>
    public Vector2 velocity = new Vector2(2f, 2.0f);
	public int damage = 1;
	private Vector2 movement;
    private float inputX;
    private float inputY;
    private Rigidbody2D enemyRigidbody2D;
    /// <summary>
    /// Offset to the player. Its heading in degrees is used only for facing and for the knockback
    /// direction.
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
    private bool isVisible;
    public GameObject enemyCollider;
    private Coroutine movementCoroutine;
    
    private void Awake()
    {
        enemyRigidbody2D = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
        sprite = GetComponent<SpriteRenderer>();
    }

	void Start ()
	{
        // Targets a random player tagged Player. With none present, Update keeps searching.
        GameObject[] playersArray = GameObject.FindGameObjectsWithTag("Player");
        if (playersArray.Length > 0)
            player = playersArray[Random.Range(0, playersArray.Length)];
        movementCoroutine = StartCoroutine(Movement());
   	}

	void Update ()
	{   
        if (player == null)
        {
            GameObject[] playersArray = GameObject.FindGameObjectsWithTag("Player");
            if (playersArray.Length > 0)
                player = playersArray[Random.Range(0, playersArray.Length)];
        }
       if ((GetComponent<Renderer>()).IsVisibleFrom(Camera.main))
        {
            isVisible = true;
        }
       else { isVisible = false; }


        // Motion is applied only while the visibility check passes, the worm is alive and a target
        // exists.
        if (isVisible && !isDead && player != null)
        {
            vectorToTarget = player.transform.position - transform.position;
            angle = Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg;
            FaceRight();
            // Inputs scale the per-axis speed. With velocity (2, 2) and inputs (0.5, -0.25), the
            // worm moves at (1, -0.5).
            movement = new Vector2(velocity.x * inputX, velocity.y * inputY);
            enemyRigidbody2D.velocity = movement;
        }
        // After death the block above is skipped, leaving the knockback force from Dead alone.
        // Stopping the coroutine ends state changes.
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
	/// <summary>
	/// Starts idle for 4 to 5 seconds, then loops forever between two states.
	/// </summary>
	IEnumerator Movement ()
	{
        inputX = 0;
        inputY = 0;
        animator.SetTrigger ("Idle");
        yield return new WaitForSeconds (Random.Range(4f, 5f));
        int currentState = 0;
        while (true)
        {
            // The integer range excludes 2, so idle and walk each have an equal chance.
            currentState = Random.Range(0, 2);
            switch (currentState)
            {
                case 0:
                    inputX = 0;
                    inputY = 0;
                    animator.SetTrigger("Idle");
                    yield return new WaitForSeconds(Random.Range(0.2f, 1f));
                    break;
                case 1:
                    // Each axis gets an independent random input, so both direction and speed vary
                    // from one walk to the next.
                    inputX = Random.Range(-1f, 1f);
                    inputY = Random.Range(-1f, 1f);
                    animator.SetTrigger("Walking");
                    yield return new WaitForSeconds(Random.Range(1f, 3f));
                    break;
            }
        }
	}

    void OnTriggerEnter2D (Collider2D coll)
    {
        // Only player shots count. Enemy shots and unhandled weapon types do nothing.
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
                    // Bouncing balls deal damage without being destroyed.
                    case PlayerWeapon.WeaponType.BouncingBall:
                        Hit(bullet.damage);
                        break;
                }
            }
        }
        // Touching a player deals damage once for each trigger entry.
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
        // Health may sit on this object or any parent.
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
        // Knockback away from the player, with an integer force from 100 to 799.
        KnockBack(angle, Random.Range(100, 800));
        enemyCollider.layer = 11;
        // Counting only on the master client keeps the shared total to one per death.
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
            // A buffered, server-routed RPC spawns the blood on all clients, including those that
            // join later.
            photonView.RPC("InstantiateBlood", PhotonTargets.AllBufferedViaServer);
        }
        // Explosion effects and camera shake happen on about half of all deaths.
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
    /// Uses Photon's Destroy when online so that the removal reaches every client.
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
        // Rotating (-1, 0, 0) by the heading gives the direction away from the player.
        Vector3 v = Quaternion.AngleAxis(angle, Vector3.forward) * -Vector3.right;
        gameObject.GetComponent<Rigidbody2D>().AddForce(v * force);
    }

	public void KnockBackReversi (float angle, int force)
	{
        // Opposite of KnockBack: the force points toward the player.
        Vector3 v =  Quaternion.AngleAxis(angle, Vector3.forward) * Vector3.right;
        gameObject.GetComponent<Rigidbody2D>().AddForce(v * force);
	}

    /// <summary>
    /// Right for headings in (0, 90) and (-90, -1), left for (90, 180) and (-180, -90). Any other
    /// heading, such as exactly 90 or -0.5, leaves the facing unchanged.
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
    /// Tagged PunRPC so that Dead can call it on every client by name.
    /// </summary>
    [PunRPC]
    public void InstantiateBlood ()
    {
        Instantiate (Resources.Load ("BloodGreen"), transform.position, Quaternion.identity);
    }
}
