// Stand-in for the NGUI interface kit: the widgets' state that the scripts set (nothing is drawn).
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
}

public class UISprite : MonoBehaviour
{
	public string spriteName = "";
	public Color color = Color.white;
}

public class UIButton : MonoBehaviour
{
	bool state = true;

	// As NGUI's: a disabled button component takes no clicks either.
	public bool isEnabled
	{
		get { return enabled && state; }
		set { state = value; }
	}
}
