/*
 * Keeps an integer hit-point count that Awake resets to maxHP, Damage lowers and Increase raises,
 * with no clamping.
 */
using UnityEngine;

public class EnemyHealth : MonoBehaviour
{
    [HideInInspector] public int currentHP = 1;
    public int maxHP = 1;
    private void Awake()
    {
        currentHP = maxHP;
    }

    public void Damage(int damageCount)
    {
        currentHP -= damageCount;
    }
    public void Increase(int increaseCount)
    {
        currentHP += increaseCount;
    }
}
