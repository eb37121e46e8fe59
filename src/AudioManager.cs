/*
 * Other scripts reach the single AudioManager through Instance and call one method per game event.
 * Each method plays its own clip once on the shared AudioSource, and PlayOneShot lets sounds
 * overlap instead of cutting one another off.
 */
using UnityEngine;

/// <summary>
/// Plays each game sound once through this object's AudioSource; kept across scene loads, since
/// the menus call it before any level.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public static AudioManager Instance;

    public AudioClip btnHover;
    public AudioClip btnClick;
    public AudioClip playerHitted;
    public AudioClip playerDead;
    public AudioClip explosion;
    public AudioClip bulletRevolver;
    public AudioClip pickupRevolver;
    public AudioClip pickupMachineGun;
    public AudioClip pickupBazooka;

    private AudioSource audioSource;

    void Awake()
    {
        // A later Awake of another AudioManager would replace Instance.
        Instance = this;
        DontDestroyOnLoad(gameObject);
        // The AudioSource must already be on the same object when Awake runs; Scenes adds it
        // before AudioManager.
        audioSource = GetComponent<AudioSource>();
    }

    public void BtnHover() { audioSource.PlayOneShot(btnHover); }
    public void BtnClick() { audioSource.PlayOneShot(btnClick); }
    public void PlayerHitted() { audioSource.PlayOneShot(playerHitted); }
    public void PlayerDead() { audioSource.PlayOneShot(playerDead); }
    public void Explosion() { audioSource.PlayOneShot(explosion); }
    public void BulletRevolver() { audioSource.PlayOneShot(bulletRevolver); }
    public void PickupRevolver() { audioSource.PlayOneShot(pickupRevolver); }
    public void PickupMachineGun() { audioSource.PlayOneShot(pickupMachineGun); }
    public void PickupBazooka() { audioSource.PlayOneShot(pickupBazooka); }
}
