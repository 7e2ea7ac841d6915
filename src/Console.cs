/*
 * Captures Unity log messages through Application.logMessageReceived into a list and, when the
 * toggle key shows it, draws them in a draggable on-screen window. HandleLog only appends to the
 * list. ConsoleWindow reads the list on each GUI pass and draws either one coloured label per
 * message or, in collapse mode, one label per distinct message with its repeat count. Messages are
 * only gathered between OnEnable and OnDisable.
 */
using System.Collections.Generic;

using UnityEngine;

public class Console : MonoBehaviour
{
	struct Log
	{
		public string message;
		public string stackTrace;
		public LogType type;
	}

	public KeyCode toggleKey = KeyCode.L;

	private Vector2 scrollPosition;

	private List<Log> logs = new List<Log>();
	
	private bool show = false;

	private bool collapse = false;

	private static readonly Dictionary<LogType, Color> logTypeColors = new Dictionary<LogType, Color>
	{
		{ LogType.Assert, Color.white },
		{ LogType.Error, Color.red },
		{ LogType.Exception, Color.red },
		{ LogType.Log, Color.white },
		{ LogType.Warning, Color.yellow },
	};

	private const int margin = 20;

	private Rect windowRect = new Rect( margin , margin , Screen.width - (margin * 2) , Screen.height - (margin * 2));

	private Rect titleBarRect = new Rect(0, 0, 10000, 20);

	private GUIContent clearLabel = new GUIContent("Clear", "Clear the contents of the console.");

	private GUIContent collapseLabel = new GUIContent("Collapse", "Hide repeated messages.");

	private Dictionary<Log, int> collapseLog = new Dictionary<Log, int>();

	void OnEnable()
	{
		Application.logMessageReceived += HandleLog;
	}

	void OnDisable()
	{
		Application.logMessageReceived -= HandleLog;
	}
	
	void Update()
	{
		if (Input.GetKeyDown(toggleKey)) {
			// The window is rebuilt from the current screen size on each toggle, so a dragged
			// window returns to the 20-pixel inset.
			windowRect = new Rect( margin , margin , Screen.width - (margin * 2) , Screen.height - (margin * 2));
			show = !show; 
		}
	}

	void OnGUI()
	{
		if (!show) 
		{
			return;
		}

		windowRect = GUILayout.Window(123456, windowRect, ConsoleWindow, "Console GUI LOG Window");
	}

	void ConsoleWindow(int windowID)
	{
		scrollPosition = GUILayout.BeginScrollView(scrollPosition);

		for(int i =0; i <logs.Count; i++)
		{
			var log = logs[i];

			if(collapse)
			{
				// Counts are rebuilt from scratch on every GUI pass. Two entries count as one only
				// if their message, stack trace and type are all equal, because the struct key
				// compares every field.
				if(i == 0)
				{
					collapseLog.Clear();
				}
				if(collapseLog.ContainsKey(log))
				{
					collapseLog[log]++;
				}else
				{
					collapseLog.Add(log,1);
					
				}
			}else
			{
				collapseLog.Clear();
				GUI.contentColor = logTypeColors[log.type];
				GUILayout.Label( log.message );
			}
		}

		if(collapseLog.Count > 0 && collapse)
		{
			foreach( var kv in collapseLog)
			{
				GUI.contentColor = logTypeColors[kv.Key.type];
				// For example, three identical warnings draw one yellow line: the message, a run
				// of spaces, then 3.
				var message = kv.Key.message + "              " +kv.Value;
				GUILayout.Label( message );
			}
		}

		GUILayout.EndScrollView();

		// Set default color back to white.
		GUI.contentColor = Color.white;
		
		GUILayout.BeginHorizontal();
		
		if (GUILayout.Button(clearLabel))
		{
			// The collapse counts go too: with no logs left, the next pass has nothing to rebuild
			// them from.
			logs.Clear();
			collapseLog.Clear();
		}


		collapse = GUILayout.Toggle( collapse, collapseLabel, GUILayout.ExpandWidth(false));

		GUILayout.EndHorizontal();
		
		// The 10000-wide rect makes the whole top 20-pixel strip of the window a drag handle.
		GUI.DragWindow(titleBarRect);
	}

	void HandleLog( string message, string stackTrace, LogType type)
	{
		var log = new Log
		{
			message = message,
			stackTrace = stackTrace,
			type = type
		};
		logs.Add(log);
	}
}
