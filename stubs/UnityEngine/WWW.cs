// Stand-in for the engine: a web request; nothing is sent off the machine, so each request ends at once with an error.
namespace UnityEngine
{
	public class WWW : YieldInstruction, System.IDisposable
	{
		public AssetBundle assetBundle;

		public bool isDone = true;
		public string text = string.Empty;
		public string error;

		/// <summary>
		/// Nothing is fetched, so the image is a blank placeholder.
		/// </summary>
		public Texture2D texture
		{
			get { return new Texture2D(); }
		}

		public WWW(string _url)
		{
			this.error = "No requests leave this machine: " + _url;
		}

		public WWW(string _url, WWWForm _form)
			: this(_url)
		{
		}

		public void Dispose()
		{
		}
	}
}
