/*
 * Keeps a table of named objects and reaches into them by reflection, driven by text commands.
 * Invoke splits a dotted command into segments. It looks up the first segment with GetInnerPoint,
 * then passes each later segment to _InvokeFromString, which reads a property, assigns one or
 * calls a public method on the previous result. Objects must first be registered with
 * AddInnerPoint. Reflection errors are caught and sent to DebugConsole.LogConsole, and the caller
 * gets null or default(T) instead.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Reflection;

public class JavaBridge
{
	Dictionary<string, object> _innerPoint;

	public JavaBridge()
	{
		_innerPoint = new Dictionary<string, object>();
	}

	public object GetInnerPoint(string name)
	{
		object obj;
		if (_innerPoint.TryGetValue(name, out obj))
		{
			return obj;
		}
		return null;
	}

	public IEnumerable<object> GetInnerPoints()
	{
		return _innerPoint.Values;
	}

	public void AddInnerPoint(string name, object obj)
	{
		// A registered name is never overwritten unless its stored value is a UnityEngine.Object
		// that Unity's overloaded == reports as null, such as a destroyed object; then the new
		// object takes the slot.
		if (!_innerPoint.ContainsKey(name) || _innerPoint[name] is UnityEngine.Object && _innerPoint[name] as UnityEngine.Object == null)
		{
			_innerPoint[name] = obj;
		}
	}

	public T GetValueProperty<T>(object unknowClass, string memberName)
	{
		return (T)GetValueProperty(unknowClass, memberName);
	}

	public object GetValueProperty(object unknowClass, string memberName)
	{
		// A null target throws here, outside the try, so the exception reaches the caller instead
		// of being logged.
		Type _type = unknowClass.GetType();
		if(_type != null)
		{
			PropertyInfo _prop = _type.GetProperty(memberName);
			if(_prop != null)
			{
				try
				{
					return _prop.GetValue(unknowClass, null);
				}
				catch (Exception ee)
				{
					DebugConsole.LogConsole(ee);
				}
			}
		}
		return null;
	}

	public void SetValueProperty(object unknowClass, string memberName, object val)
	{
		this.SetValueProperty<object>(unknowClass, memberName, val);
	}

	public void SetValueProperty<T>(object unknowClass, string memberName, object val)
	{
		Type _type = unknowClass.GetType();
		if (_type != null)
		{
			PropertyInfo _prop = _type.GetProperty(memberName);
			if (_prop != null)
			{
				try
				{
					// (T)val unboxes for value types, so val must already be a boxed T; a failing
					// cast is caught and logged like a failing setter.
					_prop.SetValue(unknowClass, (T)val, null);
				}
				catch (Exception ee)
				{
					DebugConsole.LogConsole(ee); ;
				}
			}
		}
	}

	public object InvokeMethod(object unknowClass, string memberName)
	{
		return InvokeMethod(unknowClass, memberName, null);
	}

	public object InvokeMethod(object unknowClass, string memberName, object[] param)
	{
		Type _type = unknowClass.GetType();
		if (_type != null)
		{
			MethodInfo _info = _type.GetMethod(memberName);
			if (_info != null)
			{
				try
				{
					ParameterInfo[] _params = _info.GetParameters();
					// Modifies the caller's array in place. IConvertible arguments that don't fit
					// the parameter are converted with the invariant culture, so the string "2.5"
					// becomes a float 2.5 whatever the machine's locale.
					for (int i = 0; param != null && i < param.Length && i < _params.Length; i++)
					{
						if (param[i] is IConvertible && !_params[i].ParameterType.IsInstanceOfType(param[i]))
						{
							param[i] = Convert.ChangeType(param[i], _params[i].ParameterType, System.Globalization.CultureInfo.InvariantCulture);
						}
					}
					return _info.Invoke(unknowClass, param);
				}
				catch (Exception ee)
				{
					DebugConsole.LogConsole(ee);
				}
			}
		}
		return null;
	}

	// Obj.Prop, Obj.Prop=value, Obj.Method(args)
	public void Invoke(string name)
	{
		this.Invoke<object>(name);
	}

	public T Invoke<T>(string name)
	{
		try
		{
			char[] splitter = {'.'};
			int valueAt = name.IndexOf('=');
			// Only the text before '=' is split on dots, so the assigned value may contain dots.
			// For "Player.Stats.Hp = 1.5", '=' is at 16, giving ["Player","Stats","Hp "]. The last
			// segment then gets "= 1.5" appended and trims to "Hp = 1.5".
			string[] memberPath = (valueAt == -1 ? name : name.Substring(0, valueAt)).Split(splitter);
			if (valueAt != -1) memberPath[memberPath.Length - 1] += name.Substring(valueAt);
			for(int i = 0; i < memberPath.Length; i++)
			{
				memberPath[i] = memberPath[i].Trim();
			}
			if (memberPath.Length > 0)
			{
				object point = this.GetInnerPoint(memberPath[0]);

				if (point != null)
				{
					// Each segment acts on the previous result. After a null result, such as from
					// an assignment, later segments are skipped and null is cast to T.
					for (int i = 1; i < memberPath.Length; i++)
					{
						if (point != null)
						{
							point = this._InvokeFromString<T>(point, memberPath[i]);
						}
					}
					return (T)point;
				}
			}
		}
		catch (Exception ee)
		{
			DebugConsole.LogConsole(ee);
			return default(T);
		}

		return default(T);
	}
	
	private object _InvokeFromString<T>(object target, string str)
	{
		if (str.IndexOf('(') == -1)
		{
			if (str.IndexOf('=') == -1)
			{
				return this.GetValueProperty(target, str);
			}
			else
			{
				string[] keyVal = str.Split('=');
				for(int k = 0; k < keyVal.Length; k++)
				{
					keyVal[k] = keyVal[k].Trim();
				}
				
				if (keyVal.Length > 1)
				{
					// A specific T decides the parse; with T as object, the property's own type
					// does. Only uint, int and float are parsed. A value that fails to parse is
					// silently not assigned. Any other type receives the raw string.
					Type type = typeof(T);
					PropertyInfo prop = target.GetType().GetProperty(keyVal[0]);
					if (type == typeof(object) && prop != null) type = prop.PropertyType;
					if (type == typeof(uint))
					{
						uint val;
						if (uint.TryParse(keyVal[1], out val))
						{
							this.SetValueProperty<uint>(target, keyVal[0], val);
						}
					}
					else if (type == typeof(int))
					{
						int val;
						if (int.TryParse(keyVal[1], out val))
						{
							this.SetValueProperty<T>(target, keyVal[0], val);
						}
					}
					else if (type == typeof(float))
					{
						float val;
						if (float.TryParse(keyVal[1], out val))
						{
							this.SetValueProperty<T>(target, keyVal[0], val);
						}
					}
					else
					{
						this.SetValueProperty<T>(target, keyVal[0], keyVal[1]);
					}
					// An assignment yields null, so nothing after it in the chain runs.
					return null;
				}
				else
				{
					return GetValueProperty(target, keyVal[0]);
				}
			}
		}
		else
		{
			char[] splitter = {'(', ')', ','};
			// "Move(3, up)" becomes ["Move","3","up"] once empty pieces are dropped. Arguments
			// that parse as int are passed as ints and the rest as strings, so this calls Move(3,
			// "up").
			string[] nameAndArgs = str.Split(splitter);
			List<string> list = new List<string>();
			for(int k = 0; k < nameAndArgs.Length; k++)
			{
				nameAndArgs[k] = nameAndArgs[k].Trim();
				if (!string.IsNullOrEmpty(nameAndArgs[k]))
				{
					list.Add(nameAndArgs[k]);
				}
			}
			nameAndArgs = list.ToArray();

			if (nameAndArgs.Length > 1)
			{
				int p;
				object[] param = new object[nameAndArgs.Length - 1];
				for(int i = 1; i < nameAndArgs.Length; i++)
				{
					if (int.TryParse(nameAndArgs[i], out p))
					{
						param[i - 1] = p;
					}
					else
					{
						param[i - 1] = nameAndArgs[i];
					}
				}
				return this.InvokeMethod(target, nameAndArgs[0], param);
			}
			else
			{
				return this.InvokeMethod(target, nameAndArgs[0]);
			}
		}
	}
}
