/*
 * Dematerialises and rematerialises the local player around a scene change: StartFadeOut fades the
 * renderers of the avatar and of the etheric body (tags "localAvatar", "LocalEther") to transparent
 * over fadeDuration seconds, hides them and calls onEnd; StartFadeIn shows them and fades them back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerTeleportFadeGlobal : MonoBehaviour
{
    public float fadeDuration = 3f;
    public string[] fade_tags = { "localAvatar", "LocalEther" };

    private Coroutine fading;

    public void StartFadeOut(OnEndCallback onEnd)
    {
        StartFade(1f, 0f, onEnd);
    }

    public void StartFadeIn()
    {
        StartFade(0f, 1f, null);
    }

    private void StartFade(float from, float to, OnEndCallback onEnd)
    {
        if (fading != null)
        {
            StopCoroutine(fading);
        }
        fading = StartCoroutine(Fade(from, to, onEnd));
    }

    private List<Renderer> get_renderers()
    {
        List<Renderer> list = new List<Renderer>();
        foreach (Transform t in GetComponentsInChildren<Transform>(true))
        {
            if (System.Array.IndexOf(fade_tags, t.gameObject.tag) >= 0)
            {
                list.AddRange(t.GetComponentsInChildren<Renderer>(true));
            }
        }
        return list;
    }

    private IEnumerator Fade(float from, float to, OnEndCallback onEnd)
    {
        List<Renderer> renderers = get_renderers();
        foreach (Renderer r in renderers)
        {
            r.enabled = true;
        }
        for (float t = 0f; t < fadeDuration; t += Time.deltaTime)
        {
            SetAlpha(renderers, Mathf.Lerp(from, to, t / fadeDuration));
            yield return null;
        }
        SetAlpha(renderers, to);
        foreach (Renderer r in renderers)
        {
            r.enabled = to > 0f;
        }
        fading = null;
        if (onEnd != null)
        {
            onEnd();
        }
    }

    private static void SetAlpha(List<Renderer> renderers, float alpha)
    {
        foreach (Renderer r in renderers)
        {
            Color c = r.material.color;
            c.a = alpha;
            r.material.color = c;
        }
    }
}
