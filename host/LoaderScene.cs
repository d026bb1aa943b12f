/*
 * Builds scene 0: music, a Loader whose Animator plays the intro clip as its default state, a
 * 1024×768 background stretched by ScalerUI, and a progress bar with a fill. The loader and scaler
 * are kept in static fields, so LoaderState can report the background scale and whether the intro,
 * the loading bar or neither is showing.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using B = Build;

/// <summary>Scene 0: the intro animation and the loading bar.</summary>
public static class LoaderScene
{
    public static Loader loader;
    public static ScalerUI background;

    public static void Build()
    {
        B.Music();
        loader = B.Add<Loader>("Loader");
        Animator intro = loader.animator = B.Add<Animator>("Intro");
        // The clip is named after animName, so the state check can recognise it as playing.
        intro.clips.Add(B.AnimClip(loader.animName, 3));
        intro.defaultState = loader.animName;
        Canvas canvas = B.Canvas();
        // Drawn for 1024 wide: scaled up to cover a wider screen.
        Image bg = B.Image("Background", canvas.transform, B.Sprite(1024, 768));
        bg.SetNativeSize();
        background = bg.gameObject.AddComponent<ScalerUI>();
        background.canvasTransform = (RectTransform)canvas.transform;
        background.rectTransform = bg.rectTransform;
        loader.progressBarHolder = B.Image("ProgressBarHolder", canvas.transform).gameObject;
        loader.progressBar = B.UI<ProgressBar>("ProgressBar", loader.progressBarHolder.transform);
        loader.progressBar.fill = B.Image("Fill", loader.progressBar.transform).transform;
    }
}

public static partial class Commands
{
    static partial void LoaderState(StringBuilder s)
    {
        Loader l = LoaderScene.loader;
        if (l == null)
        {
            return;
        }
        s.AppendLine("background x" + LoaderScene.background.transform.localScale.x.ToString("0.00"));
        // The intro takes precedence; the bar is reported only once the intro state has ended and
        // the bar's holder is active.
        s.AppendLine(l.animator.GetCurrentAnimatorStateInfo(0).IsName(l.animName) ? "intro " + l.animName + " playing"
            : l.progressBarHolder.activeSelf ? "loading bar " + l.progressBar.Value.ToString("0.00") : "intro over");
    }
}
