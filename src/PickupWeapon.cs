using UnityEngine;

/// <summary>
/// Weapon lying on the floor that shows the E prompt to a nearby player and hands its type and ammo
/// to that player's PlayerWeapon.
/// </summary>
public class PickupWeapon : Photon.MonoBehaviour {

	public PlayerWeapon.WeaponType weaponType;

	public int currentAmmoAmount;
	public SpriteRenderer keyCodeE;

	float elapsedTime;

	//variaveis para jogar o objeto com knockback
	float angle;
	int force;

	public TouchController touchController;

	public TouchZone zoneFire;

	// Use this for initialization
	void Start () {
		keyCodeE.enabled = false;
		elapsedTime = 0;
	}

	public void Destroy(){
						
		if (PhotonNetwork.offlineMode) {			
			Destroy (this.gameObject);
		} else {
			PhotonNetwork.Destroy(this.gameObject);			
		}				
	}
	
	// Update is called once per frame
	void Update () {
		// This acts as the cooldown clock: pickup and the prompt need at least 1 second since
		// spawn or since the last pickup attempt.
		elapsedTime += Time.deltaTime;
	}
	
	public void OnTriggerExit2D(Collider2D coll){
		if(coll.gameObject.CompareTag("Player"))
		{
			keyCodeE.enabled = false;
		}
	}

	public void OnTriggerStay2D(Collider2D coll){
		
		if(coll.gameObject.CompareTag("Player") && elapsedTime >= 1)
		{
			keyCodeE.enabled = true;			
		}

		//só pode pegar a arma se tiver o owner
		if(coll.gameObject.GetComponent<PhotonView>() != null)
		{
			// Only the client that owns the touching player's PhotonView continues, so two clients
			// cannot both pick up the same weapon.
			if(!coll.gameObject.GetComponent<PhotonView>().isMine)
				return;
		}		

		if(coll.gameObject.CompareTag("Player") && elapsedTime >= 1)
		{			
				
			// On mobile, contact alone picks the weapon up, while on other versions the
			// PickupWeapon action must be pressed.
			if (GameManager.Instance.isMobileVersion) {
				//seta o elapsed time pra zerado, assim poderá pickupar armas apenas de 1 segundo em 1 segundo, evitando spams de pegar novas armas
				//é irrelevante para versão single player o uso, mas é necessário pra versão multiplayer
				elapsedTime = 0;

				//se for single player
				if (PhotonNetwork.offlineMode) {							
					//pega a referencia do player weapon no player, por ser single player o proprio script aqui já desabilita todas as armas, 
					//sendo impossível o player está carregando uma arma enquanto entra em contato com uma nova arma
					PlayerWeapon playerWeapon = coll.gameObject.GetComponentInChildren<PlayerWeapon> ();						
					playerWeapon.PickupWeapon (weaponType, currentAmmoAmount, this.transform.position, true);

					//destroy local mesmo, por ser single player
					Destroy (this.gameObject);
				}
				//Multiplayer	
				else {
										
					PlayerWeapon playerWeapon = coll.gameObject.GetComponentInChildren<PlayerWeapon> ();
				
					// In multiplayer the pickup happens only when the player is unarmed. Otherwise
					// the weapon stays on the floor.
					if(playerWeapon.weaponType == PlayerWeapon.WeaponType.Disarmed)
					{
						playerWeapon.PickupWeapon (weaponType, currentAmmoAmount, this.transform.position, true);			
						// PhotonNetwork.Destroy removes the object for every client in the room.
						// Offline, a local Destroy is used instead.
						PhotonNetwork.Destroy (this.gameObject);			
					}
				}
			}
					

			if (!GameManager.Instance.isMobileVersion) {
				PlayerController playerController = coll.gameObject.GetComponent<PlayerController> ();

				if (playerController.Actions.PickupWeapon.WasPressed) {	
					//seta o elapsed time pra zerado, assim poderá pickupar armas apenas de 1 segundo em 1 segundo, evitando spams de pegar novas armas
					elapsedTime = 0;

					//se for single player
					if (PhotonNetwork.offlineMode) {							
						//pega a referencia do player weapon no player, por ser single player o proprio script aqui já desabilita todas as armas, 
						//sendo impossível o player está carregando uma arma enquanto entra em contato com uma nova arma
						PlayerWeapon playerWeapon = coll.gameObject.GetComponentInChildren<PlayerWeapon> ();						
						playerWeapon.PickupWeapon (weaponType, currentAmmoAmount, this.transform.position, true);

						//destroy local mesmo, por ser single player
						Destroy (this.gameObject);
					}
					//Multiplayer	
					else {
										
						PlayerWeapon playerWeapon = coll.gameObject.GetComponentInChildren<PlayerWeapon> ();
					
						if(playerWeapon.weaponType == PlayerWeapon.WeaponType.Disarmed)
						{
							playerWeapon.PickupWeapon (weaponType, currentAmmoAmount, this.transform.position, true);			
							PhotonNetwork.Destroy (this.gameObject);			
						}
					}
				}			
			}
		}
	}

	/// <summary>
	/// Pushes the weapon along -X rotated by angle around Z. For example, an angle of 0 pushes
	/// toward -X and 90 pushes toward -Y. The values are stored on this component, not on
	/// pickupWeapon.
	/// </summary>
	public void KnockBack(GameObject pickupWeapon, float angle, int force){
		Vector3 knockBackDirection = Quaternion.AngleAxis(angle, Vector3.forward) * -Vector3.right;

		//jogando na direção oposta a arma está mirando
		pickupWeapon.GetComponent<Rigidbody2D>().AddForce(knockBackDirection * force);

		this.angle = angle;
		this.force = force;
	}

	/// <summary>
	/// Same as KnockBack but along +X, so an angle of 0 pushes toward +X.
	/// </summary>
	public void KnockBackReversi(GameObject pickupWeapon, float angle, int force){
		Vector3 knockBackDirection = Quaternion.AngleAxis(angle, Vector3.forward) * Vector3.right;

		//jogando na direção a arma está mirando
		pickupWeapon.GetComponent<Rigidbody2D>().AddForce(knockBackDirection * force);

		this.angle = angle;
		this.force = force;
	}
}
