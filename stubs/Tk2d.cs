// Stand-in for 2D Toolkit (tk2d), which is not to be had here: the sprites, animator, text, button
// and camera members that src/ calls. Nothing is drawn; each keeps what it would show.
using System;
using UnityEngine;

public class tk2dBaseSprite : Component
{
    public Color color = new Color(1, 1, 1, 1);
    public string spriteName;

    public void SetSprite(string newSpriteName) => spriteName = newSpriteName;
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dSlicedSprite : tk2dBaseSprite { }

public class tk2dSpriteAnimator : Component
{
    public string clipName;
    public bool Playing { get; private set; }
    public bool Paused { get; private set; }

    public void Play(string name)
    {
        clipName = name;
        Playing = true;
    }

    public void Stop() => Playing = false;
    public void Resume() => Paused = false;
}

public class tk2dTextMesh : Component
{
    public string text;
}

public class tk2dUIItem : Component
{
    public event Action OnClick;

    /// <summary>A click raises OnClick only while the item's object is active in the hierarchy.</summary>
    public void Click()
    {
        if (gameObject.activeInHierarchy) OnClick?.Invoke();
    }
}

public class tk2dCamera : Component
{
    public tk2dCameraResolutionOverride[] resolutionOverride;
}

public class tk2dCameraResolutionOverride
{
    public enum AutoScaleMode { FitWidth, FitHeight }

    public AutoScaleMode autoScaleMode;
}

public class tk2dSpriteCollectionData { }
