/*
 * Moves a 2D projectile through its Rigidbody2D, either by setting its velocity directly or by
 * pushing it once with a force, and counts how long it has existed.
 */
using UnityEngine;

public class Bullet : MonoBehaviour 
{
	public float speedBullet = 1200f;
    public float speedBulletVelocity = 10f;
    public int damage = 1;
    float elapsedTime;
    public bool isEnemyShot;
    public PlayerWeapon.WeaponType weaponType;

    public void SetVelocity(float angle)
    {
        // Rotating the right vector by angle degrees about Z gives the travel direction, so an
        // angle of 90 points straight up.
        Vector3 dir = (Quaternion.AngleAxis(angle, Vector3.forward) * Vector3.right);
        GetComponent<Rigidbody2D>().velocity = dir * speedBulletVelocity;
    }
    public void AddForce(float angle)
    {
        float power = 0.1f;
        Vector3 force = (Quaternion.AngleAxis(angle, Vector3.forward) * Vector3.right) + Random.insideUnitSphere * power;
        GetComponent<Rigidbody2D>().AddForce(force * speedBullet);
    }

    void Update()
    {
        elapsedTime += Time.deltaTime;
    }
    private void OnTriggerEnter2D(Collider2D coll)
    {

    }
    public void Destroy()
    {
        Destroy(gameObject);
    }
}
