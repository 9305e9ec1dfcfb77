/*
 * In the Windows and macOS editors, even outside play mode, it draws a small box and a size label
 * at each listed resolution's bottom-right corner. It also shows the current screen size at the
 * top left, so the game view can be matched to a target size.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class PlaybackWindowSizer : MonoBehaviour {
	
	/// <summary>
	/// Each pair is width then height; a repeated pair draws twice in the same spot.
	/// </summary>
	static KeyValuePair<int,int>[] resolutions = {
		new KeyValuePair<int,int>(320,240),		// 240p (4:3)
		new KeyValuePair<int,int>(400,240),		// WQVGA (5:3)
		new KeyValuePair<int,int>(800,480),		// WVGA (5:3)    
		new KeyValuePair<int,int>(854,480),		// FWVGA (16:9)
		new KeyValuePair<int,int>(960,540),		// QFHD (16:9)
		new KeyValuePair<int,int>(1024,600),	// WSVGA (17:10)
		new KeyValuePair<int,int>(800,600),     // SVGA (4:3)
		new KeyValuePair<int,int>(1200,800),	// WQSXGA (3:2)
		new KeyValuePair<int,int>(1200,800),	// WQSXGA (3:2)
		new KeyValuePair<int,int>(1024,768),    // XGA (4:3)
		new KeyValuePair<int,int>(960,640),     // DVGA (3:2)
	};

	void OnGUI () {
		if( Application.platform != RuntimePlatform.WindowsEditor
			 && Application.platform != RuntimePlatform.OSXEditor ) {
			return;
		}
		GUIStyle style = new GUIStyle();
		style.alignment = TextAnchor.LowerRight;

		foreach (KeyValuePair<int, int> res in resolutions){
			// The 50x15 label area ends 5 pixels left of the corner and sits flush with its
			// bottom.
			GUILayout.BeginArea(new Rect( res.Key-55, res.Value-15, 50, 15 ));
      	  	GUILayout.BeginHorizontal();
        	GUILayout.FlexibleSpace();
        	GUILayout.Label( res.Key + "x" + res.Value, style, GUILayout.ExpandHeight(true) );
        	GUILayout.EndHorizontal();
	      	GUILayout.EndArea();
			
			// For 800x480 the box covers x 793 to 798 and y 473 to 478.
			GUI.Box( new Rect( res.Key-7, res.Value-7, 5, 5 ), string.Empty );
		}
		
		GUI.Label(new Rect(0, 0, 50, 20), Screen.width + "x" + Screen.height);
	}
}
