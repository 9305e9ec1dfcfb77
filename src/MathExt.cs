/*
 * Holds static helpers for GUI rects, array lookup, point-to-line distance, angles and time text.
 */
using UnityEngine;

public static class MathExt
{
	public static Rect ShadowRect(Rect rect, float shadow)
	{
		return new Rect(rect.x + shadow, rect.y + shadow, rect.width + shadow, rect.height + shadow);
	}
		
	/// <summary>
	/// Returns the first index that matches under UnityEngine.Object's == operator, or -1.
	/// </summary>
	public static int IndexOf(Object[] objs, Object obj){
		int index = -1;
		for(int i = 0; i < objs.Length; ++i){
			if(objs[i] == obj) {
				index = i;
				break;
			}
		}
		return index;
	}
	
	/// <summary>
	/// Uses the cross product over the segment length; for A(0,0), B(1,0) and P(0,2) it gives 2. A
	/// equal to B divides by zero.
	/// </summary>
	public static float DistanceFromLine(Vector2 P, Vector2 A, Vector2 B){
		return Mathf.Abs((B.x-A.x)*(A.y-P.y)-(A.x-P.x)*(B.y-A.y)) / 
			Mathf.Sqrt(Mathf.Pow(B.x-A.x,2) + Mathf.Pow(B.y-A.y,2));
	}
	
	public static float DistanceFromLine(float Px, float Py, float Ax, float Ay, float Bx, float By){
		return Mathf.Abs((Bx-Ax)*(Ay-Py)-(Ax-Px)*(By-Ay)) / 
			Mathf.Sqrt(Mathf.Pow(Bx-Ax,2) + Mathf.Pow(By-Ay,2));
	}
	
	public static float Atan2Deg(float y, float x)
	{
	    float angle = Mathf.Atan2(y, x);
	    angle *= Mathf.Rad2Deg;
	    if (angle < 0)
	        angle += 360;
	    return angle;
	}
		
	public static string formatTime(float seconds){
		if(seconds < 0) {
			return "--:--:--";	
		}
		
		// For 75.256, time is 75256, which splits into 1 minute, 15 seconds and 25 hundredths,
		// giving "01:15:25".
		int time = Mathf.FloorToInt(seconds * 1000);
		
		int ms = time % 1000;
		int s = time / 1000;
		ms = ms % 1000;
		
		int m = s / 60;
		s = s % 60;
		
		ms = ms/10;
		
		return ((m < 10) ? "0" : "") + m + ":" + ((s < 10) ? "0" : "") + s + ":" 
			+ ((ms < 10) ? "0" : "") + ms;
	}
}
