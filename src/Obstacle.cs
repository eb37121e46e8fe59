using UnityEngine;

/// <summary>
/// Bullet-reactive prop that flashes on every bullet and passes damage to an EnemyHealth found on
/// itself or a parent. It explodes only when that health reaches zero.
/// </summary>
public class Obstacle : MonoBehaviour {

	SpriteRenderer	spriteRenderer;
	bool			isDead;

	//indica que o obstaculo foi atingido
	bool hited;

	public bool canBeDestroyed;

	//tempo em que o efeito de hit acontece
	float hitTime = 0.1f;
	float hitTimeReset = 0.1f;

	void Start(){
			spriteRenderer = GetComponent<SpriteRenderer> ();					
	}

	void OnTriggerEnter2D(Collider2D coll){
		if (coll.tag.Equals("Bullet")) {
			Bullet bullet = coll.gameObject.GetComponent<Bullet>();
				
			// Enemy shots and indestructible obstacles still stop the bullet and flash below, but
			// they deal no damage.
			if(!bullet.isEnemyShot && canBeDestroyed)
			{			
				//diminui o hp do obstaculo
				Hit(bullet.damage);
			}

			switch (bullet.weaponType) {
			case PlayerWeapon.WeaponType.Revolver:					
				bullet.Destroy ();
				break;
			case PlayerWeapon.WeaponType.MachineGun:					
				bullet.Destroy ();
				break;
			case PlayerWeapon.WeaponType.Bazooka:					
				bullet.Destroy ();
				break;
			case PlayerWeapon.WeaponType.BouncingBall:
				//o proprio autodestroy da bola destroi a bala
				break;
			default:
				break;
			}					

			// Every bullet flashes the sprite here, so a damaging bullet flashes twice, once also
			// inside Hit.
			FlashingObject.Instance.MakeObjectFlashSprite (spriteRenderer, 6, 0.025f, 0);
		}
	}

	public void Hit(int damage)
	{			
		FlashingObject.Instance.MakeObjectFlashSprite (spriteRenderer, 6, 0.025f, 0);

		EnemyHealth enemyHealth = GetComponentInParent<EnemyHealth>();

		if(enemyHealth != null)
		{
			enemyHealth.Damage(damage);
		}

		//seta hited para true
		hited = true;
		//seta o tempo com hited
		hitTime = hitTimeReset;

		// Without an EnemyHealth in the parents the obstacle never dies, whatever damage it takes.
		if(!isDead && enemyHealth != null && enemyHealth.currentHP <= 0)
		{
			//se o hp for 0, executa a rotina de morte
			Dead();
		}
	}

	public void Dead(){

		//torna dead true, afetando pro player não detectar que ainda existe na cena
		this.isDead = true;
			
		AudioManager.Instance.Explosion ();
								
		// The pooled explosion is moved before being activated, so it never appears at its old
		// position.
		GameObject explosionGO = PoolExplosion.Instance.getPooledObject();
		explosionGO.transform.position = this.transform.position;
		explosionGO.SetActive(true);


		Instantiate (Resources.Load ("ExplosionPointLight"), this.transform.position, Quaternion.identity);			
		Instantiate (Resources.Load ("ExplosionParticleSystem"), this.transform.position, Quaternion.identity);			

		CameraFollow.Instance.ShakeCameraExplosion (0.4f, CameraFollow.Instance.shakeAmountDeadEnemy);			
								
		Destroy(this.gameObject);
	}		
}
