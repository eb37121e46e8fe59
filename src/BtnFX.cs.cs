/*
 * Forwards UI button hover and click events to the shared AudioManager sound calls.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnFX : MonoBehaviour
{
    public void BtnHover()
    {
        AudioManager.Instance.BtnHover();
    }
    public void BtnClick()
    {
        AudioManager.Instance.BtnClick();
    }
}
