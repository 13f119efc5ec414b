/*
 * Base for UI screens: showing and hiding just toggle the GameObject's active state.
 */
using UnityEngine;

public class BaseScreen : MonoBehaviour {

    public virtual void Hide()
    {
        this.gameObject.SetActive(false);
    }

    public virtual void Show()
    {
        this.gameObject.SetActive(true);
    }

}
