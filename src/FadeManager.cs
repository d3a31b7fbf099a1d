/*
 * Changes scenes behind a black full-screen overlay. A coroutine raises fadeAlpha, loads the
 * scene, then lowers it, while OnGUI draws the overlay only when isFading is set. The object
 * survives loading, so the coroutine finishes the fade-in on the new scene.
 */
using UnityEngine;
using System.Collections;

public class FadeManager : SingletonMonoBehaviour<FadeManager>
{
    public Texture2D blackTexture;
    private float fadeAlpha = 0;
    public bool isFading = false;

    public void Awake()
    {
        if (this != SingletonMonoBehaviour<FadeManager>.Instance)
        {
            Destroy(this);
            return;
        }

        DontDestroyOnLoad(this.gameObject);
        // A one-pixel white texture, which OnGUI tints black by setting GUI.color with alpha.
        blackTexture = new Texture2D (1, 1, TextureFormat.ARGB32, false);
        blackTexture.SetPixel(0, 0, Color.white);
        blackTexture.Apply();
    }
    public void OnGUI()
    {
        if (!isFading)
        {
            return;
        }
        GUI.color = new Color(0, 0, 0, fadeAlpha);
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), blackTexture);
    }

    public void LoadLevel(string scene, float interval)
    {
        StartCoroutine(TransScene(scene, interval));
    }
    private IEnumerator TransScene(string scene, float interval)
    {
        isFading = true;
 
        float time = 0;
        // With interval 1 and deltaTime 0.3, alpha goes 0, 0.3, 0.6, 0.9, and then the loop exits.
        // The last alpha drawn can therefore stay below 1.
        while (time <= interval)
        {
            fadeAlpha = Mathf.Lerp(0f, 1f, time / interval);
            time += Time.deltaTime;
            yield return 0;
        }
 
        // The scene loads only after the fade-out has finished.
        Application.LoadLevel(scene);
 
        time = 0;
        while (time <= interval)
        {
            fadeAlpha = Mathf.Lerp(1f, 0f, time / interval);
            time += Time.deltaTime;
            yield return 0;
        }

        isFading = false;
    }
}
