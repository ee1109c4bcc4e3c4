// Stand-in for UnityEngine.WWW: nothing is downloaded here; the request is done at once and yields no texture.
namespace UnityEngine
{
	public class WWW : CustomYieldInstruction
	{
		public WWW(string url)
		{
			this.url = url;
			Debug.Log("WWW: would download '" + url + "'");
		}

		public string url { get; }

		public Texture2D texture
		{
			get { return null; }
		}

		public override bool keepWaiting
		{
			get { return false; }
		}
	}
}
