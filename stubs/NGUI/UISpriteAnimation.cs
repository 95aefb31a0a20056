// Stand-in for NGUI (a UI library for Unity): the sprite animation. A small working replacement written from the
// game's calls: it steps its UISprite through the atlas' sprites that begin with namePrefix.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour
{
    public int framesPerSecond = 30;
    public bool loop = true;
    public Action<int> OnFrameEndDelegate;
    public Action OnFinishedDelegate;
    private string _namePrefix = string.Empty;
    private List<string> _spriteNames = new List<string>();
    private int _index;
    private float _delta;
    private bool _isPlaying = true;

    public string namePrefix
    {
        get { return _namePrefix; }
        set
        {
            _namePrefix = value;
            RebuildSpriteList();
        }
    }

    public void RebuildSpriteList()
    {
        _spriteNames = GetComponent<UISprite>().atlas.Sprites.Keys
            .Where(n => n.StartsWith(_namePrefix, StringComparison.Ordinal))
            .OrderBy(n => n, StringComparer.Ordinal).ToList();
        _index = 0;
    }

    public void Play()
    {
        _isPlaying = true;
    }

    public void Pause()
    {
        _isPlaying = false;
    }

    private void Update()
    {
        if (!_isPlaying || _spriteNames.Count == 0)
            return;

        _delta += RealTime.deltaTime;
        if (_delta < 1f / framesPerSecond)
            return;

        _delta -= 1f / framesPerSecond;
        // Only the sprite name changes here; NGUI's animation also snaps the sprite to the new
        // frame's pixel size, which it does by default.
        GetComponent<UISprite>().spriteName = _spriteNames[_index];
        if (OnFrameEndDelegate != null)
            OnFrameEndDelegate(_index);
        if (++_index < _spriteNames.Count)
            return;

        if (loop)
        {
            _index = 0;
            return;
        }

        _isPlaying = false;
        if (OnFinishedDelegate != null)
            OnFinishedDelegate();
    }
}
