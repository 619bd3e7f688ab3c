// Stand-in for UnityEngine (Unity engine): AudioSource and AudioClip. Nothing is heard: a source counts its plays.
namespace UnityEngine
{
	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public int playCount;

		/// <summary>
		/// This only counts; Unity plays the clip.
		/// </summary>
		public void Play() { playCount++; }
	}
}
