// Stand-in for Unity's UI: what the scripts call.
namespace UnityEngine.UI;

public class Text : Component
{
	public string text;
}

public class Toggle : Component
{
	public bool isOn;
}

public class RawImage : Component
{
	public Texture texture;
}
