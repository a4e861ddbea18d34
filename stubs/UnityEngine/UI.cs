// Stand-in for Unity's UI (UnityEngine.UI): a button, and an image that prints a change of its sprite.
namespace UnityEngine.UI
{
	public class Button : MonoBehaviour { }

	public class Image : MonoBehaviour
	{
		Sprite current;

		public Sprite sprite
		{
			get { return current; }
			set
			{
				if (value != current) Engine.Log(name + " sprite " + value.name);
				current = value;
			}
		}
	}
}
