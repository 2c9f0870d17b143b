/*
 * On load, fog is switched off and the main camera gets newBackColor as its background, but only
 * on screens at least 640 pixels tall; the object then removes itself.
 */
using UnityEngine;

[System.Serializable]
public class AdjustForFog : MonoBehaviour {

    public Color newBackColor;

    public virtual void Awake () {    
        if (Screen.height >= 640) {
            RenderSettings.fog = false;
            Camera.main.backgroundColor = newBackColor;
        }
        Destroy(gameObject);
    }


    public virtual void Main () {}
}
