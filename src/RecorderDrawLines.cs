/*
 * Records each finished line as a LineRecord in a LinesContainer, listening to the stop-draw event
 * from Start, and saves or reads that container per level.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class RecorderDrawLines : Singleton<RecorderDrawLines> {

	public LinesContainer container;

	private void OnNewLine(object arg) {
		// The event argument must be a List<Vector3>; the cast throws otherwise.
		List<Vector3> lineData = (List<Vector3>)arg;
		LineRecord record = new LineRecord(); 
		record.line = lineData;
		container.lines.Add(record);
	}

	// Use this for initialization
	void Start () {

		container = new LinesContainer();
		EventManager.Subscribe(DrawLineManager.eOnstopDraw, OnNewLine);
	}
	
	public void Reset () {
		container = new LinesContainer();
	}

	void OnDestroy() {
		EventManager.Unsubscribe(DrawLineManager.eOnstopDraw, OnNewLine);
	}

	public void SaveLines(int level) {
		if (container == null) {
			Reset();
		}
		container.Save(level);	
	}

	public void ReadLines(int level) {
		// Reading starts from a fresh container, so any lines recorded earlier are dropped.
		Reset();
		container.Read(level);
	}
}
