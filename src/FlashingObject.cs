using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Flashes sprites to show a hit: the sprite switches between a flash colour and its own colour.
/// </summary>
public class FlashingObject : MonoBehaviour
{
    public static FlashingObject Instance;

    //flash colour of each colorType
    public Color[] flashColors = { Color.red };

    //own colour of each sprite, kept so that overlapping flashes still end on it
    private Dictionary<SpriteRenderer, Color> ownColors = new Dictionary<SpriteRenderer, Color>();

    void Awake()
    {
        Instance = this;
    }

    public void MakeObjectFlashSprite(SpriteRenderer sprite, int stepCount, float timePerStep, int colorType)
    {
        StartCoroutine(FlashSprite(sprite, stepCount, timePerStep, colorType));
    }

    IEnumerator FlashSprite(SpriteRenderer sprite, int stepCount, float timePerStep, int colorType)
    {
        if (!ownColors.ContainsKey(sprite))
        {
            ownColors[sprite] = sprite.color;
        }
        Color ownColor = ownColors[sprite];

        // Even steps show the flash colour and odd steps the sprite's own.
        for (int i = 0; i < stepCount; i++)
        {
            sprite.color = i % 2 == 0 ? flashColors[colorType] : ownColor;
            yield return new WaitForSeconds(timePerStep);
        }
        sprite.color = ownColor;
    }
}
