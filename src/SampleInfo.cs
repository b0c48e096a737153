/*
 * Each OnGUI pass draws a description label, then a horizontal row holding a second label and a
 * button that opens a web page.
 */
using System;

using UnityEngine;
using Random = UnityEngine.Random;

public class SampleInfo : MonoBehaviour
{
    void OnGUI()
    {
        GUILayout.Label("iTween can spin, shake, punch, move, handle audio, fade color and transparency \nand much more with each task needing only one line of code.");
		
        GUILayout.BeginHorizontal();
        GUILayout.Label("iTween works with C#, JavaScript and Boo. For full documentation and examples visit:");
		
        // Button returns true only in the GUI pass where it was clicked.
        if(GUILayout.Button("http://itween.pixelplacement.com"))
		    Application.OpenURL("http://itween.pixelplacement.com");
		    
        GUILayout.EndHorizontal();
    }
}
