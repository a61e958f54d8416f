// Stand-in for the ex2D sprite plug-in: sprite animation clips and the component that plays them over time.
using System.Collections.Generic;
using UnityEngine;

// A clip (named by its name) shows its frames one after another at frameRate frames a second.
public class exSpriteAnimClip : ScriptableObject
{
	public class FrameInfo
	{
		public exAtlas atlas;
		public int index;
	}

	public List<FrameInfo> frameInfos = new List<FrameInfo>();
	public float frameRate = 10f;
	public bool loop;
}

// Plays one clip at a time in Update (scaled time). A clip that does not loop stops at its end:
// IsPlaying turns false and GetCurFrameIndex stays on the last frame.
public class exSpriteAnimation : MonoBehaviour
{
	public List<exSpriteAnimClip> animations = new List<exSpriteAnimClip>();
	public exSpriteAnimClip defaultAnimation;
	public bool playAutomatically;

	exSpriteAnimClip curClip;
	float time;
	bool playing;

	void Start()
	{
		if (playAutomatically)
		{
			PlayDefault();
		}
	}

	void Update()
	{
		if (!playing) return;
		time += Time.deltaTime;
		if (!curClip.loop && time * curClip.frameRate + 0.0001f >= curClip.frameInfos.Count)
		{
			playing = false;
		}
		ShowFrame();
	}

	// Starts the clip of that name from its first frame (even when it is the one playing); an unknown name does nothing.
	public void Play(string name)
	{
		foreach (exSpriteAnimClip clip in animations)
		{
			if (clip != null && clip.name == name)
			{
				Play(clip);
				return;
			}
		}
	}

	public void PlayDefault()
	{
		if (defaultAnimation != null)
		{
			Play(defaultAnimation);
		}
	}

	void Play(exSpriteAnimClip clip)
	{
		curClip = clip;
		time = 0;
		playing = true;
		ShowFrame();
	}

	// Stops the clock on the current frame.
	public void Pause()
	{
		playing = false;
	}

	public bool IsPlaying(string name = "")
	{
		return playing && (name == "" || curClip.name == name);
	}

	// The frame shown of the current clip, or -1 before any clip has played.
	public int GetCurFrameIndex()
	{
		if (curClip == null || curClip.frameInfos.Count == 0) return -1;
		int frame = Mathf.FloorToInt(time * curClip.frameRate + 0.0001f);
		return curClip.loop ? frame % curClip.frameInfos.Count : System.Math.Min(frame, curClip.frameInfos.Count - 1);
	}

	public void AddAnimation(exSpriteAnimClip clip)
	{
		animations.Add(clip);
	}

	// The sprite the object shows when no clip sets one; nothing is drawn here.
	public void UpdateDefaultSprite(exAtlas atlas, int index)
	{
	}

	void ShowFrame()
	{
		int frame = GetCurFrameIndex();
		exSprite sprite = GetComponent<exSprite>();
		if (frame < 0 || sprite == null || curClip.frameInfos[frame].atlas == null) return;
		sprite.SetSprite(curClip.frameInfos[frame].atlas, curClip.frameInfos[frame].index);
	}
}
