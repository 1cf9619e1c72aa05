/*
 * Draws an on-screen readout of smoothed frame time, frames per second and a running average frame
 * rate, updating the figures only while the game is not globally paused.
 */
using UnityEngine;

public class FPSDisplay : MonoBehaviour
{
	float deltaTime = 0.0f;
	private float averageFPS;
	private float totalFPS;
	private float fps;
	int iCount = 0;

	public GameManager m_GameManager;

	void Start(){
		m_GameManager = GameObject.Find ("GameManager").GetComponent<GameManager> ();
	}

	void Update()
	{
		if (m_GameManager.bIsGlobalPaused) return;

		// Moves the smoothed value 10% toward this frame's time; at a steady 0.02 s it settles at
		// 20 ms and 50 fps.
		deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
		iCount++;
		// Adds the fps value computed in the latest OnGUI call.
		totalFPS += fps;
		averageFPS = totalFPS / iCount;
	}

	void OnGUI()
	{
		int w = Screen.width, h = Screen.height;


		GUIStyle style = new GUIStyle();

		Rect rect = new Rect(230, 0, w, h * 2 / 100);
		style.alignment = TextAnchor.UpperLeft;
		style.fontSize = h * 3 / 100;
		style.normal.textColor = new Color (1.0f, 1.0f, 1.0f, 1.0f);
		float msec = deltaTime * 1000.0f;

		fps = 1.0f / deltaTime;
		string text = string.Format("{0:0.0} ms ({1:0.} fps) ({2:0. })", msec, fps,averageFPS);
		GUI.Label(rect, text, style);
	}
}
