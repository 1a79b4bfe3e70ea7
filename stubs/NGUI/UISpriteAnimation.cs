// Stand-in for NGUI 2.x UISpriteAnimation (not on this machine): steps its sprite's name through namePrefix + 0..frameCount-1.
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour
{
	public float framesPerSecond = 30f;
	public bool loop = true;
	public string namePrefix = "";
	// How many frames each prefix has (there is no atlas to count them); set by the scene.
	public int frameCount = 4;

	int mFrame;
	float mElapsed;
	UISprite mSprite;

	// The UISprite on this object.
	public UISprite Sprite
	{
		get
		{
			if (mSprite == null)
				mSprite = GetComponent<UISprite>();
			return mSprite;
		}
	}

	// Playing while enabled, unless a non-looping run has reached its last frame.
	// Setting loop back to true makes a stopped animation run again.
	public bool isPlaying
	{
		get { return enabled && (loop || mFrame < frameCount - 1); }
	}

	// Back to the first frame, playing.
	public void Reset()
	{
		mFrame = 0;
		mElapsed = 0f;
		ShowFrame();
	}

	void Update()
	{
		if (frameCount > 0 && framesPerSecond > 0f && isPlaying)
		{
			mElapsed += Time.deltaTime;
			float step = 1f / framesPerSecond;
			while (mElapsed >= step)
			{
				mElapsed -= step;
				mFrame++;
				if (mFrame >= frameCount)
				{
					if (loop)
					{
						mFrame = 0;
					}
					else
					{
						mFrame = frameCount - 1;
						mElapsed = 0f;
						break;
					}
				}
			}
		}
		// Shown every frame, so a new namePrefix appears at once.
		ShowFrame();
	}

	void ShowFrame()
	{
		UISprite s = Sprite;
		if (s == null)
			return;
		if (mFrame >= frameCount)
			mFrame = frameCount > 0 ? frameCount - 1 : 0;
		s.spriteName = (namePrefix == null ? "" : namePrefix) + mFrame;
	}
}
