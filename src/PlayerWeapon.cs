/*
 * Drives a player's held weapon over Photon: it aims and layers the weapon sprite each frame,
 * fires bullets under a cooldown and an ammo count, and swaps or drops weapons. Attack,
 * PickupWeapon and ReleaseWeapon do their work on the owning client and, online, fan out through
 * the InstantiateBullet, ChangeWeaponType and ReleaseWeaponRpc RPCs so other clients build the
 * same visuals; offline they call those methods directly. The HUD pad image and ammo text are
 * found by name in Update on the owner and refreshed through the CurrentAmmo setter and
 * HandleCurrentWeaponPad. Enum values 0 to 4 double as indices into weaponSprites and
 * muzzleFlashs, so both arrays need at least five entries in that order.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerWeapon : Photon.MonoBehaviour
{
    /// <summary>
    /// The numeric values travel as ints through ChangeWeaponType and HandleCurrentWeaponPad and
    /// index the sprite arrays, so they must stay 0 to 4 and in step with those arrays.
    /// </summary>
    public enum WeaponType
    {
        Disarmed = 0,
        Revolver = 1,
        MachineGun = 2,
        Bazooka = 3,
        BouncingBall = 4
    }

    public WeaponType weaponType = WeaponType.Revolver;

    /// <summary>
    /// Attack only fires when this is 1; at any other level a call to Attack spends no ammo and
    /// spawns nothing.
    /// </summary>
    public int powerUpLevel;

    public string weaponName;

    public int currentAmmo;

    /// <summary>
    /// Seconds left before the muzzle flash is hidden; InstantiateBullet resets it to 0.05 on every
    /// shot.
    /// </summary>
    private float elapsedTimeMuzzleFlash = 0.05f;

    public Transform weaponHead;

    public SpriteRenderer weaponSprite;
    public SpriteRenderer muzzleFlash;

    public Sprite[] weaponSprites;
    public Sprite[] muzzleFlashs;

    public GameObject weaponSpriteGO;

    public PlayerController playerController;

    /// <summary>
    /// Seconds until the next shot is allowed; Attack sets it to shootingRate and Update counts it
    /// down.
    /// </summary>
    private float shootCooldown;
    /// <summary>
    /// Minimum seconds between shots; ChangeWeaponType overwrites it per weapon: 0.2 for the
    /// machine gun, 0.3 for the bouncing ball and 0.4 for the others.
    /// </summary>
    public float shootingRate = 0.4f;

    public bool isAtacking;

    /// <summary>
    /// HUD widgets, looked up by name in Update on the owning client only; they stay null on other
    /// clients, which turns the HUD refresh methods into no-ops there.
    /// </summary>
    private Image currentWeaponPadImage;

    private Text currentAmmoText;

    /// <summary>
    /// Every write goes through HandleCurrentAmmoText, so assigning through this property rather
    /// than the field keeps the HUD label in step.
    /// </summary>
    public int CurrentAmmo{
        get { return currentAmmo;}
        set { currentAmmo = value; HandleCurrentAmmoText(); }
    }

    void Update()
    {
        // The flash timer and sorting order run on every client before the ownership check, so
        // remote copies also hide the flashes their InstantiateBullet RPC turned on.
        elapsedTimeMuzzleFlash -= Time.deltaTime;

        if (elapsedTimeMuzzleFlash <= 0)
        {
            muzzleFlash.enabled = false;
        }

        if (transform.rotation.z >= 0 && transform.rotation.z <= 180)
        {
            // Puts the weapon 10 sorting orders behind or in front of the player sprite, depending
            // on the transform's rotation.
            weaponSprite.sortingOrder = playerController.sortingOrderPlayer - 10;

        }
        else
        {
            weaponSprite.sortingOrder = playerController.sortingOrderPlayer + 10;
        }


        // The HUD lookup, aiming, cooldown and sprite flip below run only on the owning client.
        if (!photonView.isMine)
        {
            return;
        }

        // Retried each frame until the pad image is found; the HUD is then seeded from the current
        // weaponType and ammo, and later changes arrive through HandleCurrentWeaponPad and the
        // CurrentAmmo setter.
        if (currentWeaponPadImage == null)
        {
            if (GameObject.Find("HudWeaponPadImage0") != null)
            {
                currentWeaponPadImage = GameObject.Find("HudWeaponPadImage0").GetComponent<Image>();
                if (currentWeaponPadImage != null)
                {
                    switch (weaponType)
                    {
                        case WeaponType.Disarmed:
                            currentWeaponPadImage.sprite = weaponSprites[0];
                            break;
                        case WeaponType.Revolver:
                            currentWeaponPadImage.sprite = weaponSprites[1];
                            break;
                        case WeaponType.MachineGun:
                            currentWeaponPadImage.sprite = weaponSprites[2];
                            break;
                        case WeaponType.Bazooka:
                            currentWeaponPadImage.sprite = weaponSprites[3];
                            break;
                        case WeaponType.BouncingBall:
                            currentWeaponPadImage.sprite = weaponSprites[4];
                            break;
                    }
                }
            }

            if (currentAmmoText == null)
            {
                if (GameObject.Find("HudAmmoText0") != null)
                {
                    currentAmmoText = GameObject.Find("HudAmmoText0").GetComponent<Text>();
                    if (currentAmmoText != null)
                    {
                        // Disarmed with zero ammo shows an empty label instead of "0".
                        if (CurrentAmmo == 0 && weaponType == WeaponType.Disarmed)
                        {
                            currentAmmoText.text = string.Empty;
                        }
                        else
                        {
                            currentAmmoText.text = currentAmmo.ToString();
                        }
                    }
                }
            }
        }

        // Aims along the controller's angle in degrees around Z; the flip check below reads the
        // resulting local angle.
        transform.rotation = Quaternion.Euler(new Vector3(0, 0, playerController.angleToShoot));

        //cooldown
        if (shootCooldown > 0f)
        {
            shootCooldown -= Time.deltaTime;
        }   

        // When the aim points into the left half (z between 90 and 270, e.g. an angle of 180), the
        // sprite is turned 180 degrees about X so it is not drawn upside down.
        if (transform.localEulerAngles.z > 90 && transform.localEulerAngles.z < 270)
        {
            weaponSpriteGO.transform.localRotation = Quaternion.Euler(new Vector3(180, 0, 0));
        }
        else
        {
            weaponSpriteGO.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        }
    }

    /// <summary>
    /// True once the cooldown has run out; Attack checks ammo separately.
    /// </summary>
    public bool CanAttack
    {
        get { return shootCooldown <= 0f; }
    }

    public void Attack(float angleToShoot)
    {
        // Needs both an expired cooldown and at least one round; Disarmed has no case below, so it
        // never fires.
        if (CanAttack && currentAmmo > 0)
        {
            // The branches differ only in bullet prefab name and shake amount; the cooldown is set
            // before spawning, so a second call in the same frame is refused.
            switch (weaponType){
                case WeaponType.Revolver:
                    if(powerUpLevel == 1){
                        shootCooldown = shootingRate;

                        // Offline the bullet is spawned directly; online the RPC to all clients
                        // makes each one spawn its own copy. Knockback is applied only on this
                        // client in both cases.
                        if(PhotonNetwork.offlineMode){
                            InstantiateBullet("BulletRevolverLevel01", angleToShoot);
                            playerController.KnockBack(angleToShoot, 500);

                        }else{
                            photonView.RPC("InstantiateBullet", PhotonTargets.All, "BulletRevolverLevel01", angleToShoot);
                            playerController.KnockBack(angleToShoot, 500);
                        }

                        CameraFollow.Instance.ShakeCameraBullet(0.1f, CameraFollow.Instance.shakeAmountBulletRevolver);

                        // One round per shot; at 1 round left this shot empties the weapon and the
                        // next Attack is refused.
                        DecreaseCurrentAmmo(1);
                    }
                    break;

                case WeaponType.MachineGun:
                    if(powerUpLevel == 1){
                        shootCooldown = shootingRate;
                        
                        if(PhotonNetwork.offlineMode){
                            InstantiateBullet("BulletMachineGunLevel01", angleToShoot);
                            playerController.KnockBack(angleToShoot, 500);
                        }else{
                            photonView.RPC("InstantiateBullet", PhotonTargets.All, "BulletMachineGunLevel01", angleToShoot);
                            playerController.KnockBack(angleToShoot, 500);
                        }

                        CameraFollow.Instance.ShakeCameraBullet(0.1f, CameraFollow.Instance.shakeAmountBulletMachineGun);

                        DecreaseCurrentAmmo(1);
                    }
                    break;

                case WeaponType.Bazooka:
                    if(powerUpLevel == 1){
                        shootCooldown = shootingRate;
                        
                        if(PhotonNetwork.offlineMode){
                            InstantiateBullet("BulletBazookaLevel01", angleToShoot);
                            playerController.KnockBack(angleToShoot, 500);
                        }else{
                            photonView.RPC("InstantiateBullet", PhotonTargets.All, "BulletBazookaLevel01", angleToShoot);
                            playerController.KnockBack(angleToShoot, 500);
                        }

                        CameraFollow.Instance.ShakeCameraBullet(0.1f, CameraFollow.Instance.shakeAmountBulletBazooka);

                        DecreaseCurrentAmmo(1);
                    }
                    break;

                case WeaponType.BouncingBall:
                    if(powerUpLevel == 1){
                        shootCooldown = shootingRate;
                        
                        if(PhotonNetwork.offlineMode){
                            InstantiateBullet("BulletBouncingBallLevel01", angleToShoot);
                            playerController.KnockBack(angleToShoot, 500);
                        }else{
                            photonView.RPC("InstantiateBullet", PhotonTargets.All, "BulletBouncingBallLevel01", angleToShoot);
                            playerController.KnockBack(angleToShoot, 500);
                        }

                        CameraFollow.Instance.ShakeCameraBullet(0.1f, CameraFollow.Instance.shakeAmountBulletMachineGun);

                        DecreaseCurrentAmmo(1);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// For online shots this runs on every client, and each spawns a local bullet with Instantiate,
    /// so bullets are not network objects.
    /// </summary>
    [PunRPC]
    public void InstantiateBullet(string bulletName, float angleToShoot){
        muzzleFlash.enabled = true;
        elapsedTimeMuzzleFlash = 0.05f;

        // bulletName must name a prefab in a Resources folder that carries a Bullet component,
        // since the next lines use both.
        GameObject bulletGO =(GameObject) Instantiate (Resources.Load (bulletName), weaponHead.transform.position, Quaternion.Euler (new Vector3 (0, 0, angleToShoot)));
        Bullet bullet = bulletGO.transform.gameObject.GetComponent<Bullet>();
        bullet.SetVelocity(angleToShoot);

        AudioManager.Instance.BulletRevolver();

        // The bullet is destroyed after 1.5 seconds at the latest, whether or not it hit anything.
        Destroy(bulletGO, 1.5f);
    }

    //called on olny who picked up the weapon
    public void PickupWeapon(WeaponType weaponType, int ammoAmount, Vector2 position, bool showPopupMessage){

        // Ammo is set before the weapon change below, so a Disarmed pickup ends at zero ammo
        // because ChangeWeaponType(0) clears it afterwards.
        this.weaponType = weaponType;

        if(GameManager.Instance.isMobileVersion){
            CurrentAmmo = ammoAmount;
        }else{
            CurrentAmmo = ammoAmount;
        }

        //change weapon type
        switch (weaponType){
            // Offline the weapon changes directly; online only the owner sends a buffered RPC via
            // the server, so players joining later replay the latest change. Only this client
            // updates its HUD pad.
            case WeaponType.Disarmed:

                //offline mode
                if(PhotonNetwork.offlineMode){
                    ChangeWeaponType(0);
                    HandleCurrentWeaponPad(0);
                }else{

                    //online mode
                    if(photonView.isMine){
                        photonView.RPC("ChangeWeaponType", PhotonTargets.AllBufferedViaServer, 0);
                        HandleCurrentWeaponPad(0);
                    }
                }

                break;

            case WeaponType.Revolver:
                //offline mode
                if(PhotonNetwork.offlineMode){
                    ChangeWeaponType(1);
                    HandleCurrentWeaponPad(1);
                }else{

                    //online mode
                    if(photonView.isMine){
                        photonView.RPC("ChangeWeaponType", PhotonTargets.AllBufferedViaServer, 1);
                        HandleCurrentWeaponPad(1);
                    }
                }
                break;

            case WeaponType.MachineGun:
                //offline mode
                if(PhotonNetwork.offlineMode){
                    ChangeWeaponType(2);
                    HandleCurrentWeaponPad(2);
                }else{

                    //online mode
                    if(photonView.isMine){
                        photonView.RPC("ChangeWeaponType", PhotonTargets.AllBufferedViaServer, 2);
                        HandleCurrentWeaponPad(2);
                    }
                }
                break;

            case WeaponType.Bazooka:
                //offline mode
                if(PhotonNetwork.offlineMode){
                    ChangeWeaponType(3);
                    HandleCurrentWeaponPad(3);
                }else{

                    //online mode
                    if(photonView.isMine){
                        photonView.RPC("ChangeWeaponType", PhotonTargets.AllBufferedViaServer, 3);
                        HandleCurrentWeaponPad(3);
                    }
                }
                break;
            case WeaponType.BouncingBall:
                //offline mode
                if(PhotonNetwork.offlineMode){
                    ChangeWeaponType(4);
                    HandleCurrentWeaponPad(4);
                }else{

                    //online mode
                    if(photonView.isMine){
                        photonView.RPC("ChangeWeaponType", PhotonTargets.AllBufferedViaServer, 4);
                        HandleCurrentWeaponPad(4);
                    }
                }
                break;
        }

        // Pickup sounds play only when asked for; Disarmed has no sound.
        if(showPopupMessage){
            switch(weaponType){
                case WeaponType.Revolver:
                    AudioManager.Instance.PickupRevolver();
                    break;

                case WeaponType.MachineGun:
                    AudioManager.Instance.PickupMachineGun();
                    break;

                case WeaponType.Bazooka:
                    AudioManager.Instance.PickupBazooka();
                    break;

                case WeaponType.BouncingBall:
                    AudioManager.Instance.PickupBazooka();
                    break;
            }
        }
    }

    public void ReleaseWeapon(Vector3 positionToRelease, float angle){

        //offline mode
        if(PhotonNetwork.offlineMode){

            // ReleaseWeaponRpc must run before ChangeWeaponType(0): it reads weaponType to choose
            // the pickup, and after disarming it would see Disarmed and drop nothing.
            ReleaseWeaponRpc(currentAmmo);
            ChangeWeaponType(0);
            HandleCurrentWeaponPad(0);

        }else{

            if(photonView.isMine){
                // Online the same order holds, and currentAmmo is captured now as the RPC
                // argument, before ChangeWeaponType(0) sets it to zero.
                photonView.RPC("ReleaseWeaponRpc", PhotonTargets.AllBufferedViaServer, currentAmmo);
                photonView.RPC("ChangeWeaponType", PhotonTargets.AllBufferedViaServer, 0);
                HandleCurrentWeaponPad(0);
            }
        }
    }

    /// <summary>
    /// In online play this runs on every client, but only the master client's InstantiateSceneObject
    /// creates the pickup. Its copy of this weapon never counts the dropper's ammo, so the dropper
    /// sends it.
    /// </summary>
    [PunRPC]
    public void ReleaseWeaponRpc(int ammoAmount)
    {
        // Stays null for Disarmed, so nothing is dropped.
        GameObject pickupGO = null;

        switch (weaponType)
        {
            case WeaponType.Disarmed:
                break;

            case WeaponType.Revolver:
                pickupGO = PhotonNetwork.InstantiateSceneObject("PickupWeaponRevolver", transform.position, Quaternion.identity, 0, null);
                break;

            case WeaponType.MachineGun:
                pickupGO = PhotonNetwork.InstantiateSceneObject("PickupWeaponMachineGun", transform.position, Quaternion.identity, 0, null);
                break;

            case WeaponType.Bazooka:
                pickupGO = PhotonNetwork.InstantiateSceneObject("PickupWeaponBazooka", transform.position, Quaternion.identity, 0, null);
                break;
            case WeaponType.BouncingBall:
                pickupGO = PhotonNetwork.InstantiateSceneObject("PickupWeaponBouncingBall", transform.position, Quaternion.identity, 0, null);
                break;
        }

        // Stays null on clients where no pickup was created, so only the creating client sets the
        // ammo and type on the new pickup.
        if (pickupGO != null)
        {
            PickupWeapon pickupWeapon = pickupGO.GetComponent<PickupWeapon>();
            if (pickupWeapon != null)
            {
                pickupWeapon.currentAmmoAmount = ammoAmount;
                pickupWeapon.weaponType = weaponType;

                pickupWeapon.KnockBackReversi(pickupGO, 0, 0);
            }   
        }
    }

    /// <summary>
    /// Applies a weapon's type, offsets, sprites and fire rate by its int value; online it runs on
    /// every client through the buffered RPC. Values outside 0 to 4 fall to default and change
    /// nothing.
    /// </summary>
    [PunRPC]
    public void ChangeWeaponType(int weaponType)
    {

        switch (weaponType)
        {
            //disarmed
            case 0:
                this.weaponType = WeaponType.Disarmed;

                // Only the Disarmed case touches ammo; the other cases keep whatever PickupWeapon
                // assigned.
                CurrentAmmo = 0;

                //change gameObject position
                transform.localPosition = new Vector2(0, 0);

                //change weapon sprite n position
                weaponSprite.transform.localPosition = new Vector2(0, 0);
                weaponSprite.sprite = weaponSprites[0];

                //change muzzle flash sprite
                muzzleFlash.sprite = muzzleFlashs[0];

                shootingRate = 0.4f;

                break;

                //revolver
            case 1:
                this.weaponType = WeaponType.Revolver;

                //change gameObject position
                transform.localPosition = new Vector2(0, 0.2f);

                //change weapon sprite position
                weaponSprite.transform.localPosition = new Vector2(-0.1f, 0);
                //change weapon sprite
                weaponSprite.sprite = weaponSprites[1];

                //change muzzle flash position
                muzzleFlash.transform.localPosition = new Vector2(1f, 0);
                //change muzzle flash sprite
                muzzleFlash.sprite = muzzleFlashs[1];

                shootingRate = 0.4f;
                break;

                //mg
            case 2:
                this.weaponType = WeaponType.MachineGun;

                //change gameObject position
                transform.localPosition = new Vector2(0, 0.2f);

                //change weapon sprite n position
                weaponSprite.transform.localPosition = new Vector2(-0.5f, 0);
                weaponSprite.sprite = weaponSprites[2];

                //change muzzle flash position
                muzzleFlash.transform.localPosition = new Vector2(1.2f, 0);
                //change muzzle flash sprite
                muzzleFlash.sprite = muzzleFlashs[2];

                // A 0.2-second cooldown, half the revolver's 0.4.
                shootingRate = 0.2f;
                break;

                //bazooka
            case 3:
                this.weaponType = WeaponType.Bazooka;

                //change gameObject position
                transform.localPosition = new Vector2(0, 0);

                //change weapon sprite n position
                weaponSprite.transform.localPosition = new Vector2(-0.3f, 0);
                weaponSprite.sprite = weaponSprites[3];

                //change muzzle flash position
                muzzleFlash.transform.localPosition = new Vector2(1.2f, 0);
                //change muzzle flash sprite
                muzzleFlash.sprite = muzzleFlashs[3];

                shootingRate = 0.4f;
                break;
            case 4:
                this.weaponType = WeaponType.BouncingBall;

                //change gameObject position
                transform.localPosition = new Vector2(0, 0.2f);

                //change weapon sprite n position
                weaponSprite.transform.localPosition = new Vector2(-0.5f, 0);
                weaponSprite.sprite = weaponSprites[4];

                //change muzzle flash position
                muzzleFlash.transform.localPosition = new Vector2(1.2f, 0);
                //change muzzle flash sprite
                muzzleFlash.sprite = muzzleFlashs[4];

                shootingRate = 0.3f;
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// The int is the same index as the enum value into weaponSprites; does nothing until Update
    /// has found the HUD image, and never on non-owners.
    /// </summary>
    public void HandleCurrentWeaponPad(int weaponType)
    {
        if (currentWeaponPadImage != null)
        {
            currentWeaponPadImage.sprite = weaponSprites[weaponType];
        }
    }

    /// <summary>
    /// Runs from the CurrentAmmo setter; shows a blank when disarmed with no ammo, otherwise the
    /// number.
    /// </summary>
    public void HandleCurrentAmmoText()
    {
        if (currentAmmoText != null)
        {
            if (CurrentAmmo == 0 && weaponType == WeaponType.Disarmed)
            {
                currentAmmoText.text = string.Empty;
            }
            else
            {
                currentAmmoText.text = currentAmmo.ToString();
            }
        }
    }

    /// <summary>
    /// Clamps at zero, e.g. 1 round minus 3 gives 0, not -2; both paths write through CurrentAmmo,
    /// so the HUD refreshes.
    /// </summary>
    public void DecreaseCurrentAmmo(int ammoAmmount){
        if (CurrentAmmo - ammoAmmount < 0)
        {
            CurrentAmmo = 0;
        }
        else
        {
            CurrentAmmo -= ammoAmmount;
        }
    }
}
