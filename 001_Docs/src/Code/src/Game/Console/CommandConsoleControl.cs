/*
 * Turns methods marked with the CommandConsole attribute into console commands and runs them from
 * typed words; the methods come from the live objects that Console.javaBridge.GetInnerPoints
 * returns. GetQuickNames and GetDetailCommand call _Collect first, which rebuilds the command list
 * only when those objects have changed. DoCommand cleans the words and looks up the first one. It
 * then checks the argument count, converts each argument with _Convert and fills omitted optional
 * ones with their defaults. Last, it invokes the method and logs any non-null return value.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

// The console's commands: the methods marked [CommandConsole] on the objects registered with
// Console.javaBridge, run by name or alias with the typed arguments converted to the parameter types.
public class CommandConsoleControl
{
	/// <summary>
	/// One found command; target is the object it was found on, and Invoke is given it only for
	/// instance methods.
	/// </summary>
	public struct DetailCommand
	{
		public CommandConsole attr;
		public MethodInfo method;
		public object target;
	}

#region Private var
	private global::Console                             _owner = null;
	private List<DetailCommand>                         _commands = new List<DetailCommand>();
	/// <summary>
	/// The objects the current _commands came from, in GetInnerPoints order; _Collect compares
	/// against this list to decide whether to rebuild.
	/// </summary>
	private List<object>                                _points = new List<object>();
#endregion

#region Public methods
	public CommandConsoleControl(global::Console owner)
	{
		_owner = owner;
	}

	// names of the commands drawn as buttons on the log screen
	public string[] GetQuickNames()
	{
		_Collect();
		List<string> names = new List<string>();
		for (int i = 0; i < _commands.Count; i++)
		{
			if (_commands[i].attr.isQuick)
			{
				names.Add(_commands[i].attr.name);
			}
		}
		return names.ToArray();
	}

	// the command with this name or alias, or null
	public DetailCommand? GetDetailCommand(string name)
	{
		_Collect();
		if (string.IsNullOrEmpty(name))
		{
			return null;
		}
		for (int i = 0; i < _commands.Count; i++)
		{
			CommandConsole attr = _commands[i].attr;
			// Matches the name or the alias, ignoring case; the first match in collection order
			// wins, so a name declared twice runs the earlier object's method.
			if (string.Equals(attr.name, name, StringComparison.OrdinalIgnoreCase) ||
			    (!string.IsNullOrEmpty(attr.alias) && string.Equals(attr.alias, name, StringComparison.OrdinalIgnoreCase)))
			{
				return _commands[i];
			}
		}
		return null;
	}

	// args[0] is the command's name or alias, the rest its arguments
	public void DoCommand(string[] args)
	{
		List<string> words = new List<string>();
		if (args != null)
		{
			for (int i = 0; i < args.Length; i++)
			{
				// Trims each word and drops empty ones, so ["give", "", " 5 "] becomes ["give",
				// "5"] and the argument positions don't shift.
				string word = args[i] == null ? null : args[i].Trim();
				if (!string.IsNullOrEmpty(word))
				{
					words.Add(word);
				}
			}
		}
		if (words.Count == 0)
		{
			return;
		}

		DetailCommand? found = GetDetailCommand(words[0]);
		if (found == null)
		{
			DebugConsole.LogError("Unknown command: " + words[0]);
			return;
		}
		DetailCommand command = found.Value;

		ParameterInfo[] parameters = command.method.GetParameters();
		int given = words.Count - 1;
		int required = 0;
		for (int i = 0; i < parameters.Length; i++)
		{
			if (!parameters[i].IsOptional)
			{
				required++;
			}
		}
		// For Give(string item, int count = 1), required is 1: "give sword" and "give sword 3"
		// run, while "give" or four words print the usage <item:String> <count:Int32>.
		if (given < required || given > parameters.Length)
		{
			DebugConsole.LogError("Command " + command.attr.name + " takes " + _Usage(parameters) +
			                      (string.IsNullOrEmpty(command.attr.description) ? string.Empty : " (" + command.attr.description + ")"));
			return;
		}

		object[] values = new object[parameters.Length];
		for (int i = 0; i < parameters.Length; i++)
		{
			if (i >= given)
			{
				values[i] = parameters[i].DefaultValue;
			}
			else if (!_Convert(words[i + 1], parameters[i].ParameterType, out values[i]))
			{
				DebugConsole.LogError("Command " + command.attr.name + ": '" + words[i + 1] + "' is not a " +
				                      parameters[i].ParameterType.Name + " (" + parameters[i].Name + ")");
				return;
			}
		}

		// The command is echoed only after every argument has converted, so a bad argument logs
		// nothing but its error.
		DebugConsole.LogConsole("> " + string.Join(" ", words.ToArray()));
		try
		{
			object result = command.method.Invoke(command.method.IsStatic ? null : command.target, values);
			if (command.method.ReturnType != typeof(void) && result != null)
			{
				DebugConsole.LogConsole(result.ToString());
			}
		}
		catch (TargetInvocationException e)
		{
			// Only exceptions thrown inside the command are caught here, and they arrive wrapped;
			// any other exception from Invoke reaches the caller.
			DebugConsole.LogError("Command " + command.attr.name + " failed: " + e.InnerException);
		}
	}
#endregion

#region Private methods
	// (re)collect the commands when the registered live points change
	private void _Collect()
	{
		List<object> points = new List<object>();
		foreach (object point in global::Console.javaBridge.GetInnerPoints())
		{
			UnityEngine.Object unityObject = point as UnityEngine.Object;
			// A destroyed Unity object is not a null reference but equals null through
			// UnityEngine.Object's == overload, so both checks are needed.
			if (point == null || (point is UnityEngine.Object && unityObject == null))
			{
				continue;
			}
			points.Add(point);
		}

		// The same count with the same references in the same order keeps the cached list; any
		// reordering rebuilds it.
		bool same = points.Count == _points.Count;
		for (int i = 0; same && i < points.Count; i++)
		{
			same = object.ReferenceEquals(points[i], _points[i]);
		}
		if (same)
		{
			return;
		}

		_points = points;
		_commands = new List<DetailCommand>();
		for (int i = 0; i < points.Count; i++)
		{
			// Private methods declared on a base class aren't returned here, so they can't become
			// commands.
			MethodInfo[] methods = points[i].GetType().GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy);
			for (int j = 0; j < methods.Length; j++)
			{
				CommandConsole attr = (CommandConsole)Attribute.GetCustomAttribute(methods[j], typeof(CommandConsole), true);
				if (attr != null)
				{
					DetailCommand command = new DetailCommand();
					command.attr = attr;
					command.method = methods[j];
					command.target = points[i];
					_commands.Add(command);
				}
			}
		}
	}

	private static string _Usage(ParameterInfo[] parameters)
	{
		if (parameters.Length == 0)
		{
			return "no arguments";
		}
		string usage = string.Empty;
		for (int i = 0; i < parameters.Length; i++)
		{
			usage += (i > 0 ? " " : string.Empty) + "<" + parameters[i].Name + ":" + parameters[i].ParameterType.Name + ">";
		}
		return usage;
	}

	/// <summary>
	/// Uses the invariant culture, so "1.5" parses and "1,5" fails. A bool takes true or false in
	/// any case, or an integer where nonzero means true. Any other parameter type fails, so such a
	/// parameter can only take its default.
	/// </summary>
	private static bool _Convert(string text, Type type, out object value)
	{
		value = null;
		CultureInfo inv = CultureInfo.InvariantCulture;
		if (type == typeof(string))
		{
			value = text;
			return true;
		}
		if (type == typeof(int))
		{
			int v;
			if (int.TryParse(text, NumberStyles.Integer, inv, out v)) { value = v; return true; }
		}
		else if (type == typeof(uint))
		{
			uint v;
			if (uint.TryParse(text, NumberStyles.Integer, inv, out v)) { value = v; return true; }
		}
		else if (type == typeof(float))
		{
			float v;
			if (float.TryParse(text, NumberStyles.Float, inv, out v)) { value = v; return true; }
		}
		else if (type == typeof(double))
		{
			double v;
			if (double.TryParse(text, NumberStyles.Float, inv, out v)) { value = v; return true; }
		}
		else if (type == typeof(bool))
		{
			bool v;
			int n;
			if (bool.TryParse(text, out v)) { value = v; return true; }
			if (int.TryParse(text, NumberStyles.Integer, inv, out n)) { value = n != 0; return true; }
		}
		return false;
	}
#endregion
}
