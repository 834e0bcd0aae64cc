// Stand-in for Unity's built-in components that the game and framework use (Canvas, CanvasGroup,
// Camera, Animator, AudioSource), written for this project's console host: they keep the state the
// scripts set and read; nothing is drawn, animated or played.
namespace UnityEngine
{
	public enum RenderMode
	{
		ScreenSpaceCamera = 1,
		WorldSpace = 2
	}

	public sealed class Canvas : Component
	{
		public RenderMode renderMode { get; set; }
		public Camera worldCamera { get; set; }
	}

	public sealed class CanvasGroup : Component
	{
		public float alpha { get; set; } = 1f;
	}

	public sealed class Camera : Component { }

	public sealed class Animator : Component { }

	// Playback state only: Play sets isPlaying until Stop or Pause.
	public sealed class AudioSource : Component
	{
		private bool paused;

		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public bool isPlaying { get; private set; }

		public void Play()
		{
			paused = false;
			isPlaying = clip is not null;
		}

		public void Stop()
		{
			paused = false;
			isPlaying = false;
		}

		public void Pause()
		{
			if (!isPlaying) return;
			isPlaying = false;
			paused = true;
		}

		public void UnPause()
		{
			if (!paused) return;
			paused = false;
			isPlaying = true;
		}
	}
}
