/*
 * setTime fills table row pos: the racer{pos} child gets its icon, total time and best lap.
 */
using UnityEngine;

public class EndRaceTable : MonoBehaviour 
{
	public void setTime(int pos, float time, float best, string spriteName)
	{
		transform.FindChild("racer" + pos).FindChild("ico").GetComponent<UISprite>().spriteName = spriteName;
		transform.FindChild("racer" + pos).FindChild("lbl_time").GetComponent<UILabel>().text = MathExt.formatTime(time);
		transform.FindChild("racer" + pos).FindChild("lbl_bestlap").GetComponent<UILabel>().text = MathExt.formatTime(best);
	}
}
