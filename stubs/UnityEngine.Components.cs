// Stand-in for Unity's built-in components that the game and framework use (Canvas, CanvasGroup,
// Camera, Animator, AudioSource), written for this project's console host: they keep the state the
// scripts set and read; nothing is drawn, animated or played.
namespace UnityEngine
{
	public enum RenderMode
	{
		ScreenSpaceOverlay = 0,
		ScreenSpaceCamera = 1,
		WorldSpace = 2
	}

	public sealed class Canvas : Behaviour
	{
		public RenderMode renderMode { get; set; }
		public Camera worldCamera { get; set; }
	}

	public sealed class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1f;
	}

	public sealed class Camera : Behaviour { }

	public class Animator : Behaviour { }

	// Playback state only: Play sets isPlaying until Stop or Pause.
	public sealed class AudioSource : Behaviour
	{
		private bool paused;

		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public float volume { get; set; } = 1f;
		public float time { get; set; }
		public bool isPlaying { get; private set; }

		public void Play()
		{
			time = 0;
			paused = false;
			isPlaying = clip is not null;
		}

		public void Stop()
		{
			time = 0;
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
