/*
 * Flashes a locked-slot marker each time it is enabled after the lobby is initialized. It shows a
 * splash message, fades the background and lock icon in from transparent to their stored colors,
 * fades them out again, then deactivates itself. isFading blocks a restart while a flash is
 * running.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UILockedSlotIndicator : MonoBehaviour
{
    public Image Background;
    public Image LockIcon;

    Color DefaultBackColor;
    Color DefaultIconColor;

    bool isFading = true;

    private void Awake()
    {
        DefaultBackColor = Background.color;
        DefaultIconColor = LockIcon.color;
        isFading = false;
    }
    
    private void OnEnable()
    {
        if (!GameHost.LobbyRuler.IsInitialized)
        {
            return;
        }

        if (isFading)
        {
            return;
        }

        App.Instance.UI.ShowSplash(App.Instance.Lang.Word(89000001));

        StartCoroutine(Fade());
    }

    IEnumerator Fade()
    {
        float speed = 10f;

        var targetBackColor = DefaultBackColor;
        targetBackColor.a = 0f;
        Background.color = targetBackColor;

        var targetIconColor = DefaultIconColor;
        targetIconColor.a = 0f;
        LockIcon.color = targetIconColor;

        isFading = true;

        // Lerp only approaches its target, so this loop stops at 90% of the default alpha instead
        // of equality; at speed 10 and 60 fps each frame closes about 17% of the gap.
        while (LockIcon.color.a < DefaultIconColor.a * 0.9f ||
               Background.color.a < DefaultBackColor.a * 0.9f)
        {
            yield return null;

            LockIcon.color = Color.Lerp(LockIcon.color, DefaultIconColor, Time.unscaledDeltaTime * speed);
            Background.color = Color.Lerp(Background.color, DefaultBackColor, Time.unscaledDeltaTime * speed);
        }

        speed = 3f;

        // Fades out more slowly and ends once both alphas are at or below 0.05.
        while (LockIcon.color.a > 0.05f ||
               Background.color.a > 0.05f)
        {
            yield return null;

            LockIcon.color = Color.Lerp(LockIcon.color, targetIconColor, Time.unscaledDeltaTime * speed);
            Background.color = Color.Lerp(Background.color, targetBackColor, Time.unscaledDeltaTime * speed);
        }

        isFading = false;

        gameObject.SetActive(false);
    }
}
