// Stand-in for the engine: a text file shipped with the game.
namespace UnityEngine
{
	public class TextAsset : Object
	{
		private string content;

		public TextAsset(string _text)
		{
			this.content = _text;
		}

		public string text
		{
			get { return this.content; }
		}

		public byte[] bytes
		{
			get { return System.Text.Encoding.UTF8.GetBytes(this.content); }
		}
	}
}
