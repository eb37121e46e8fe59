using UnityEngine;
using System.Collections;

/// <summary>
/// Leaves a trail of ghosts, pooled sprites copying this object's, that vanish after a short time.
/// </summary>
public class GhostingEffect : MonoBehaviour
{
    public float ghostLifeTime = 0.3f;

    public void GhostEffect(int count, float interval)
    {
        StartCoroutine(Ghosts(count, interval));
    }

    IEnumerator Ghosts(int count, float interval)
    {
        SpriteRenderer sprite = GetComponent<SpriteRenderer>();
        for (int i = 0; i < count; i++)
        {
            GameObject ghost = PoolGhostingSprite.Instance.getPooledObject();
            // The pool hands out nothing before its Start.
            if (ghost != null)
            {
                ghost.transform.position = transform.position;
                ghost.transform.rotation = transform.rotation;
                ghost.GetComponent<SpriteRenderer>().sprite = sprite.sprite;
                ghost.SetActive(true);
                StartCoroutine(ReturnToPool(ghost));
            }
            yield return new WaitForSeconds(interval);
        }
    }

    IEnumerator ReturnToPool(GameObject ghost)
    {
        yield return new WaitForSeconds(ghostLifeTime);
        ghost.SetActive(false);
    }
}
