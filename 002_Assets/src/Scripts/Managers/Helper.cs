/*
 * Runs a small script language inside a Unity component. On Awake, objects assigned in the editor
 * become numbered global slots, and the script text is compiled into an object array with one
 * entry per non-empty line. _PrepareText splits the text into token lists, and _GetCommand and
 * _GetArguments turn each list into a Command whose operands are literals or Address values. Every
 * gapUpdate frames, Update calls _DoCode, which walks the array from _activeIndex and dispatches
 * each Command through _runtimeCommands by its numeric id. Commands read and write through
 * addresses into either the code array itself or the global list, and most of them leave their
 * result in the ax register (global slot 0).
 */
using System;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public partial class Helper : MonoBehaviour
{
	[System.Serializable]
	partial class Command
	{
		/// <summary>
		/// Holds the instruction code and its operands already resolved at compile time; args stays
		/// null for commands that take no operands (MATH, WAITLOADING).
		/// </summary>
		public Command(Helper.Command.Type id, object[] args)
		{
			this.id = id;
			this.args = args;
		}
	}

	[System.Serializable]
	partial class Address
	{
		/// <summary>
		/// When global is true, index selects an entry in _globalReference; otherwise it selects an
		/// entry in _streamCode, which is the compiled line array.
		/// </summary>
		public Address(bool global, int index)
		{
			this.global = global;
			this.index = index;
		}

		/// <summary>
		/// Turns a name resolved at compile time into a runtime address, keeping only its slot kind
		/// and index.
		/// </summary>
		public Address(Helper.Reference reference)
		{
			this.global = reference.global;
			this.index = reference.index;
		}
	}

	[System.Serializable]
	public partial class Reference
	{
		public Reference(bool global, string name, int index)
		{
			this.global = global;
			this.name = name;
			this.index = index;
		}
	}

	[System.Serializable]
	partial class PrepareText
	{
		/// <summary>
		/// Stores the caller's list as is, one inner list of tokens per non-empty source line, so
		/// line indices here match the indices in the compiled stream.
		/// </summary>
		public PrepareText(List<List<string>> data)
		{
			this._data = data;
		}

		public virtual List<string> GetLine(int index)
		{
			return this._data[index];
		}

		public virtual string GetSymbol(int indexLine, int index)
		{
			return this._data[indexLine][index];
		}

		public virtual int GetLineCount()
		{
			return this._data.Count;
		}

		public virtual int GetSymbolCount(int indexLine)
		{
			return this._data[indexLine].Count;
		}

		public virtual List<List<string>> data
		{
			get
			{
				return this._data;
			}
		}
	}

	[System.Serializable]
	public partial class EditorReference
	{
		/// <summary>
		/// n is the name scripts use for the object, and t is the value placed in its global slot
		/// by SetGlobalReference.
		/// </summary>
		public EditorReference(string n, UnityEngine.Object t)
		{
			this.n = n;
			this.t = t;
		}
	}

	[System.Serializable]
	public class Expression
	{
		public Expression()
		{
		}
	}

	/// <summary>
	/// _DoCode indexes this list with (int)command.id, so the order of the Add calls must match the
	/// numeric values of Command.Type. Slot 0 has no handler.
	/// </summary>
	public Helper()
	{
		this.referEditor = new List<Helper.EditorReference>();
		this.gapUpdate = 2;
		this._globalReference = new List<object>();
		this._runtimeCommands = new List<Action<object[]>>();
		this._runtimeCommands.Add(null);
		this._runtimeCommands.Add(new Action<object[]>(this._Runtime_Command_JMP));
		this._runtimeCommands.Add(new Action<object[]>(this._Runtime_Command_MOV));
		this._runtimeCommands.Add(new Action<object[]>(this._Runtime_Command_NULLIT));
		this._runtimeCommands.Add(new Action<object[]>(this._Runtime_Command_COLLAPSE));
		this._runtimeCommands.Add(new Action<object[]>(this._Runtime_Command_FIND));
		this._runtimeCommands.Add(new Action<object[]>(this._Runtime_Command_IF));
		this._runtimeCommands.Add(new Action<object[]>(this._Runtime_Command_IFNOT));
		this._runtimeCommands.Add(new Action<object[]>(this._Runtime_Command_IS));
		this._runtimeCommands.Add(new Action<object[]>(this._Runtime_Command_LESS));
		this._runtimeCommands.Add(new Action<object[]>(this._Runtime_Command_MORE));
		this._runtimeCommands.Add(new Action<object[]>(this._Runtime_Command_ISNOT));
		this._runtimeCommands.Add(new Action<object[]>(this._Runtime_Command_NOT));
		this._runtimeCommands.Add(new Action<object[]>(this._Runtime_Command_MATH));
		this._runtimeCommands.Add(new Action<object[]>(this._Runtime_Command_ISNULL));
		this._runtimeCommands.Add(new Action<object[]>(this._Runtime_Command_ADDARROW));
		this._runtimeCommands.Add(new Action<object[]>(this._Runtime_Command_REMARROW));
		this._runtimeCommands.Add(new Action<object[]>(this._Runtime_Command_SETARROW));
		this._runtimeCommands.Add(new Action<object[]>(this._Runtime_Command_GETCATCH));
		this._runtimeCommands.Add(new Action<object[]>(this._Runtime_Command_WPVOICE));
		this._runtimeCommands.Add(new Action<object[]>(this._Runtime_Command_PVOICE));
		this._runtimeCommands.Add(new Action<object[]>(this._Runtime_Command_GETCONTROL));
		this._runtimeCommands.Add(new Action<object[]>(this._Runtime_Command_WAITLOADING));
		this._runtimeCommands.Add(new Action<object[]>(this._Runtime_Command_IFM));
		this._runtimeCommands.Add(new Action<object[]>(this._Runtime_Command_IFMNOT));
		this._runtimeCommands.Add(new Action<object[]>(this._Runtime_Command_DIST));
	}

	protected virtual void Awake()
	{
		// Global slots must exist before any command runs, because ax, bx and cx read and write
		// _globalReference by index.
		this.SetGlobalReference(this.referEditor);
		this.Compile(this.originalCodeEditor);
	}

	protected virtual void Start()
	{
		Messenger.instance.Listen("hunt", this);
	}

	protected virtual void Update()
	{
		// Frames skipped while paused or exploring do not count down the gap, so script time stops
		// during those states.
		if (Managers.GetApp().isPause || Managers.GetApp().isExplore) return;
		// With gapUpdate 2, the counter reaches zero on every second counted frame, runs the
		// script, and is then reset to 2.
		if ((this._gapUpdateNow -= 1) <= 0)
		{
			if (!RuntimeServices.EqualityOperator(this._streamCode, null))
			{
				try
				{
					this._DoCode();
				}
				catch (Exception ex)
				{
					// Any exception thrown by a command stops the script for good: with
					// _streamCode null, nothing runs until Compile is called again.
					D.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("FATALITY in Helper.js in Update(), code shutdown, ", ex.Message), " : "), ex.StackTrace));
					this._streamCode = null;
				}
			}
			this._gapUpdateNow = this.gapUpdate;
		}
	}

	/// <summary>
	/// Runs commands forward until the end of the stream, or until a command leaves _activeIndex at
	/// or before the entry just run. That happens on a backward jump, or on WAITLOADING, which
	/// steps back one. Execution then resumes from that index on the next tick, so loops and waits
	/// take one tick per pass instead of blocking the frame.
	/// </summary>
	protected virtual void _DoCode()
	{
		int lastIndex = this._activeIndex - 1;
		while (this._activeIndex < this._streamCode.Length)
		{
			// Example: WAITLOADING at index 4 sets _activeIndex to 3, and the += 1 below restores
			// it to 4. That equals lastIndex, so the loop breaks and index 4 is retried on the
			// next tick.
			if (this._activeIndex <= lastIndex)
			{
				break;
			}
			lastIndex = this._activeIndex;
			Helper.Command command = this._streamCode[this._activeIndex] as Helper.Command;
			// Label lines, entries cleared by NULLIT, COLLAPSE or WPVOICE, and data values stored
			// by MOV are not Commands, so they are stepped over.
			if (!RuntimeServices.EqualityOperator(command, null))
			{
				this._runtimeCommands[(int)command.id](command.args);
			}

			this._activeIndex += 1;
		}
	}

	/// <summary>
	/// Operands that are not Address values are literals fixed at compile time and come back
	/// unchanged. An Address is read from the code stream or from the global list.
	/// </summary>
	private object _GetValue(object operand)
	{
		return RuntimeServices.EqualityOperator(operand as Helper.Address, null) ? operand : this._GetValueByAddress(operand as Helper.Address);
	}

	private object _GetValueByAddress(Helper.Address address)
	{
		return (!address.global) ? this._streamCode[address.index] : this._globalReference[address.index];
	}

	private void _SetValueByAddress(Helper.Address address, object val)
	{
		if (address.global)
		{
			this._globalReference[address.index] = val;
		}
		else
		{
			this._streamCode[address.index] = val;
		}
	}

	private void _Runtime_Command_JMP(object[] arg)
	{
		// Subtracts one because _DoCode adds one after every command. A jump to index 7 sets 6,
		// and the next command run is entry 7.
		this._activeIndex = (arg[0] as Helper.Address).index - 1;
	}

	private void _Runtime_Command_MOV(object[] arg)
	{
		this._SetValueByAddress(arg[0] as Helper.Address, this._GetValue(arg[1]));
	}

	private void _Runtime_Command_NULLIT(object[] arg)
	{
		// Always clears an entry in the code stream by index, even when the operand is a global
		// address.
		int index = (arg[0] as Helper.Address).index;
		this._streamCode[index] = null;
	}

	/// <summary>
	/// Clears the target entry and then the entry for this command, so neither runs again if
	/// control returns to them.
	/// </summary>
	private void _Runtime_Command_COLLAPSE(object[] arg)
	{
		this._Runtime_Command_NULLIT(arg);
		this._streamCode[this._activeIndex] = null;
	}

	private void _Runtime_Command_FIND(object[] arg)
	{
		// Stores the found GameObject, or null if none has that name, in ax for later commands.
		this.ax = GameObject.Find(this._GetValue(arg[0]) as string);
	}

	private void _Runtime_Command_IF(object[] arg)
	{
		// Jumps only when the operand unboxes to true; otherwise execution falls through to the
		// next line.
		if (RuntimeServices.UnboxBoolean(this._GetValue(arg[0])))
		{
			this._activeIndex = (arg[1] as Helper.Address).index - 1;
		}
	}

	private void _Runtime_Command_IFNOT(object[] arg)
	{
		if (!RuntimeServices.UnboxBoolean(this._GetValue(arg[0])))
		{
			this._activeIndex = (arg[1] as Helper.Address).index - 1;
		}
	}

	private void _Runtime_Command_IS(object[] arg)
	{
		// Stores the equality result in ax, which a following IF or IFNOT can test by naming ax as
		// its first operand.
		this.ax = RuntimeServices.EqualityOperator(this._GetValue(arg[0]), this._GetValue(arg[1]));
	}

	private void _Runtime_Command_LESS(object[] arg)
	{
		// Both operands are unboxed as single-precision numbers before the strict comparison; the
		// bool result goes to ax.
		float val = RuntimeServices.UnboxSingle(this._GetValue(arg[0]));
		float val2 = RuntimeServices.UnboxSingle(this._GetValue(arg[1]));
		this.ax = val < val2;
	}

	private void _Runtime_Command_MORE(object[] arg)
	{
		float val = RuntimeServices.UnboxSingle(this._GetValue(arg[0]));
		float val2 = RuntimeServices.UnboxSingle(this._GetValue(arg[1]));
		this.ax = val > val2;
	}

	private void _Runtime_Command_ISNOT(object[] arg)
	{
		this.ax = !RuntimeServices.EqualityOperator(this._GetValue(arg[0]), this._GetValue(arg[1]));
	}

	private void _Runtime_Command_NOT(object[] arg)
	{
		// Uses truthiness through ToBool, not a strict boolean unbox, so non-boolean values can
		// also be negated.
		this.ax = !RuntimeServices.ToBool(this._GetValue(arg[0]));
	}

	private void _Runtime_Command_MATH(object[] arg)
	{
		object o = this._GetValue(arg[0]);
		object o2 = this._GetValue(arg[2]);
	}

	private void _Runtime_Command_ISNULL(object[] arg)
	{
		// The script literal NULL is compiled to a real null, so ISNULL compares directly against
		// it.
		this.ax = RuntimeServices.EqualityOperator(this._GetValue(arg[0]), null);
	}

	private void _Runtime_Command_ADDARROW(object[] arg)
	{
		GameScreen gameScreen = Managers.GetGUI().GetPage("GameScreen") as GameScreen;

		// Each target may be given as a Transform or as a GameObject; the GameObject case is
		// converted to its transform below.
		Transform trs1 = this._GetValue(arg[0]) as Transform;
		Transform trs2 = this._GetValue(arg[1]) as Transform;

		// получим трансформа из гейм обджекта	
		GameObject obj = null;

		if (trs1 == null)
		{
			obj = this._GetValue(arg[0]) as GameObject;
			if (obj != null) trs1 = obj.transform;
		}

		if (trs2 == null)
		{
			obj = this._GetValue(arg[1]) as GameObject;
			if (obj != null) trs2 = obj.transform;
		}

		string text = this._GetValue(arg[2]) as string;
		string option = this._GetValue(arg[3]) as string;

		MArrow.OptionTarget optTarget = new MArrow.OptionTarget();
		MArrow.OptionDraw optDraw = new MArrow.OptionDraw();

		// An option not listed here keeps the default (zero) values of both enums.
		switch (option)
		{
			case "SKY": optTarget = MArrow.OptionTarget.TARGET1_SKY2; optDraw = MArrow.OptionDraw.ARROW_TEXT; break;
			case "ARROW": optTarget = MArrow.OptionTarget.TARGET1_TARGET2; optDraw = MArrow.OptionDraw.ARROW; break;
			case "CIRCLE": optTarget = MArrow.OptionTarget.TARGET1; optDraw = MArrow.OptionDraw.CIRCLE; break;
			case "RECT": optTarget = MArrow.OptionTarget.TARGET1; optDraw = MArrow.OptionDraw.RECT; break;
			case "ARROWCIRCLE": optTarget = MArrow.OptionTarget.TARGET1_TARGET2; optDraw = MArrow.OptionDraw.ARROW_CIRCLE; break;
			case "ARROWRECT": optTarget = MArrow.OptionTarget.TARGET1_TARGET2; optDraw = MArrow.OptionDraw.ARROW_RECT; break;
			case "ARROWTEXT": optTarget = MArrow.OptionTarget.TARGET1_TARGET2; optDraw = MArrow.OptionDraw.ARROW_TEXT; break;
		}

		// The created arrow goes into ax so the script can MOV it to a named slot and later pass
		// it to REMARROW or SETARROW.
		this.ax = gameScreen.AddArrow(trs1, trs2, text, optTarget, optDraw);
	}

	private void _Runtime_Command_REMARROW(object[] arg)
	{
		GameScreen gameScreen = Managers.GetGUI().GetPage("GameScreen") as GameScreen;

		MArrow arrow = this._GetValue(arg[0]) as MArrow;

		gameScreen.RemoveArrow(arrow);
	}

	private void _Runtime_Command_SETARROW(object[] arg)
	{
		GameScreen gameScreen = Managers.GetGUI().GetPage("GameScreen") as GameScreen;

		MArrow arrow = this._GetValue(arg[0]) as MArrow;
		string action = this._GetValue(arg[1]) as string;
		bool actionState = RuntimeServices.UnboxBoolean(this._GetValue(arg[2]));

		// Only the VISIBLE action changes anything; any other action name is ignored.
		switch (action)
		{
			case "VISIBLE": arrow.visible = actionState; break;
		}

	}

	private void _Runtime_Command_GETCATCH(object[] arg)
	{
		GameObject obj = this._GetValue(arg[0]) as GameObject;
		// Reads the getItem value of the FoxAI component on the given object into ax.
		FoxAI fox = obj.GetComponent(typeof(FoxAI)) as FoxAI;
		this.ax = fox.getItem;
	}

	private void _Runtime_Command_WPVOICE(object[] arg)
	{
		this._Runtime_Command_PVOICE(arg);
		// Clears its own entry after playing, so if a jump leads back here the voice is not queued
		// a second time.
		this._streamCode[this._activeIndex] = null;

	}

	private void _Runtime_Command_PVOICE(object[] arg)
	{
		// проигрываем озвучку

		string voice = this._GetValue(arg[0]) as string;

		// A null voice value, for example from the NULL literal, stops the voice queue instead of
		// queuing a clip.
		if (voice != null)
		{
			Managers.GetAss().PlaySoundVoiceQueue(Managers.GetSound().GetAudio(voice, true));
		}
		else
		{
			// stop voice message
			Managers.GetAss().StopSoundVoiceQueue();
		}

	}

	private void _Runtime_Command_GETCONTROL(object[] arg)
	{
		// Stores the control mode as a string, so scripts can compare it with IS against a quoted
		// literal.
		this.ax = Managers.GetApp().GetControl().ToString();
	}

	private void _Runtime_Command_WAITLOADING(object[] arg)
	{
		if (!Managers.GetGUI().IsLateLoaded())
		{
			// Together with the += 1 in _DoCode, this leaves _activeIndex on this command and ends
			// the current tick until the GUI reports late loading done.
			this._activeIndex -= 1;
		}
	}

	private void _Runtime_Command_DIST(object[] arg)
	{
		GameObject first = this._GetValue(arg[0]) as GameObject;
		GameObject second = this._GetValue(arg[1]) as GameObject;

		// Puts the world-space distance between the two objects' positions into ax.
		this.ax = (first.transform.position - second.transform.position).magnitude;
	}

	private void _Runtime_Command_IFM(object[] arg)
	{
		this._Runtime_Command_IFM_S(this._GetValue(arg[0]) as string);
		// The jump target may be given as NULL; the mask result is then only left in ax and no
		// jump happens.
		if (!RuntimeServices.EqualityOperator(arg[1], null))
		{
			if (RuntimeServices.ToBool(this.ax)) this._activeIndex = (arg[1] as Helper.Address).index - 1;
		}

	}

	private void _Runtime_Command_IFMNOT(object[] arg)
	{
		this._Runtime_Command_IFM_S(this._GetValue(arg[0]) as string);
		if (!RuntimeServices.EqualityOperator(arg[1], null))
		{
			// Same as IFM, but jumps when the mask result in ax is falsy.
			if (!RuntimeServices.ToBool(this.ax)) this._activeIndex = (arg[1] as Helper.Address).index - 1;
		}

	}

	private void _Runtime_Command_IFM_S(string mask)
	{
		// A mask not listed here leaves ax holding whatever the previous command put there.
		switch (mask)
		{
			case "A":
				// проверяем активно ли в данный момент авто-управление
				this.ax = Managers.GetApp().GetControl() == Control.Accelerometer;
				break;
			case "JA":
			case "AJ":
				// проверяем активно ли в данный момент авто-управление (авто, джой)
				this.ax = Managers.GetApp().GetControl() == Control.Accelerometer || Managers.GetApp().GetControl() == Control.Joystick;
				break;
			case "T":
				// проверяем активно ли в данный момент телефон-управление
				this.ax = Managers.GetApp().GetControl() == Control.Touchscreen;
				break;
			case "CATCHPREYS":
				// был ли пойман цыпленок?
				this.ax = Managers.GetLevel().GetCatchChickens();
				break;
			case "THROWITEM":
				// _OnDropPrey records the last drop as 2 for a throw and 1 for a put. Reading
				// either mask resets the record to 0, so each drop is reported at most once.
				this.ax = this._script_throwItem == 2;
				this._script_throwItem = 0;
				break;
			case "PUTITEM":
				this.ax = this._script_throwItem == 1;
				this._script_throwItem = 0;
				break;
		}
	}

	public virtual void Compile(string code)
	{
		// Appends a final END: line, so the stream always ends with that label.
		code = RuntimeServices.op_Addition(code, "\nEND:");

		int startTime = System.Environment.TickCount; // время компиляции скрипта

		Helper.PrepareText preparedText = this._PrepareText(code);
		Dictionary<string, Helper.Reference> reference = this._CollectReference(preparedText);

		this._streamCode = this._TranslateCode(reference, preparedText);

		// Compile time in milliseconds, from the system tick counter.
		this._timeCompile = System.Environment.TickCount - startTime;

	}

	// перевод кода в код интерпретатора
	// Так как это только шаг компиляции, можно себе позволить использовать строковую символику
	private object[] _TranslateCode(Dictionary<string, Helper.Reference> reference, Helper.PrepareText prepareText)
	{
		// One entry per prepared line, null for lines without a command. This keeps entry indices
		// equal to line indices, which jump targets and [n] addresses depend on.
		List<object> translatedCode = new List<object>();

		for (int i = 0; i < prepareText.GetLineCount(); i++)
		{
			translatedCode.Add(this._GetCommand(reference, prepareText.GetLine(i), i));
		}

		return translatedCode.ToArray();
	}

	private Helper.Command _GetCommand(Dictionary<string, Helper.Reference> reference, List<string> line, int indexLine)
	{
		Helper.Command.Type id = new Helper.Command.Type();
		object[] args = null;

		// ищем команду
		int i = 0;
		// Leading tokens that resolve as names or literals, such as labels, are skipped. The first
		// token that resolves as neither is taken as the command word. A line made only of such
		// tokens compiles to null.
		while (true)
		{
			if (i >= line.Count)
			{
				return null;
			}

			if (RuntimeServices.EqualityOperator(this._FindReference(reference, line[i]), null) && RuntimeServices.EqualityOperator(this._FindObject(reference, line[i]), null))
			{
				break;
			}

			i++;
		}

		// нашли команду
		string text = line[i].ToUpper();
		// The word is matched case-insensitively after ToUpper. The script spelling for the
		// collapse command is COLAPSE.
		if (text == "JMP")
		{
			// прыжок на адрес
			id = Helper.Command.Type.JMP;
			args = this._GetArguments(reference, 1, line, i + 1, indexLine);
		}
		else if (text == "MOV")
		{
			// передача информации
			id = Helper.Command.Type.MOV;
			args = this._GetArguments(reference, 2, line, i + 1, indexLine);
		}
		else if (text == "NULLIT")
		{
			// InNuLL
			id = Helper.Command.Type.NULLIT;
			args = this._GetArguments(reference, 1, line, i + 1, indexLine);
		}
		else if (text == "COLAPSE")
		{
			// InNuLLAnDColapse
			id = Helper.Command.Type.COLLAPSE;
			args = this._GetArguments(reference, 1, line, i + 1, indexLine);
		}
		else if (text == "FIND")
		{
			// найти в сцене GameObject по имени
			id = Helper.Command.Type.FIND;
			args = this._GetArguments(reference, 1, line, i + 1, indexLine);
		}
		else if (text == "IF")
		{
			// Если значение истино, тогда переход на адрес
			id = Helper.Command.Type.IF;
			args = this._GetArguments(reference, 2, line, i + 1, indexLine);
		}
		else if (text == "IFNOT")
		{
			// Если не истина, тогда переход на адрес
			id = Helper.Command.Type.IFNOT;
			args = this._GetArguments(reference, 2, line, i + 1, indexLine);
		}
		else if (text == "IS")
		{
			// сравнение на равенство двух значений
			id = Helper.Command.Type.IS;
			args = this._GetArguments(reference, 2, line, i + 1, indexLine);
		}
		else if (text == "ISNOT")
		{
			id = Helper.Command.Type.ISNOT;
			args = this._GetArguments(reference, 2, line, i + 1, indexLine);
		}
		else if (text == "NOT")
		{
			id = Helper.Command.Type.NOT;
			args = this._GetArguments(reference, 1, line, i + 1, indexLine);
		}
		else if (text == "ISNULL")
		{
			id = Helper.Command.Type.ISNULL;
			args = this._GetArguments(reference, 1, line, i + 1, indexLine);
		}
		else if (text == "MATH")
		{
			id = Helper.Command.Type.MATH;
		}
		else if (text == "ADDARROW")
		{
			id = Helper.Command.Type.ADDARROW;
			args = this._GetArguments(reference, 4, line, i + 1, indexLine);
		}
		else if (text == "REMARROW")
		{
			id = Helper.Command.Type.REMARROW;
			args = this._GetArguments(reference, 1, line, i + 1, indexLine);
		}
		else if (text == "SETARROW")
		{
			id = Helper.Command.Type.SETARROW;
			args = this._GetArguments(reference, 3, line, i + 1, indexLine);
		}
		else if (text == "GETCATCH")
		{
			// узнать адрес отловленного предмета
			id = Helper.Command.Type.GETCATCH;
			args = this._GetArguments(reference, 1, line, i + 1, indexLine);
		}
		else if (text == "WPVOICE")
		{
			// Wait Play and Off
			// проигрывание озвучки и ее остановка
			id = Helper.Command.Type.WPVOICE;
			args = this._GetArguments(reference, 1, line, i + 1, indexLine);
		}
		else if (text == "PVOICE")
		{
			// проигрывание озвучки
			id = Helper.Command.Type.PVOICE;
			args = this._GetArguments(reference, 1, line, i + 1, indexLine);
		}
		else if (text == "GETCONTROL")
		{
			id = Helper.Command.Type.GETCONTROL;
			args = this._GetArguments(reference, 0, line, i + 1, indexLine);
		}
		else if (text == "WAITLOADING")
		{
			// ожидание догрузки 
			id = Helper.Command.Type.WAITLOADING;
		}
		else if (text == "IFM")
		{
			// Если значение истино, тогда переход на адрес, по маске
			id = Helper.Command.Type.IFM;
			args = this._GetArguments(reference, 2, line, i + 1, indexLine);
		}
		else if (text == "IFMNOT")
		{
			// Если не истина, тогда переход на адрес, по маске
			id = Helper.Command.Type.IFMNOT;
			args = this._GetArguments(reference, 2, line, i + 1, indexLine);
		}
		else if (text == "DIST")
		{
			id = Helper.Command.Type.DIST;
			args = this._GetArguments(reference, 2, line, i + 1, indexLine);
		}
		else if (text == "LESS")
		{
			id = Helper.Command.Type.LESS;
			args = this._GetArguments(reference, 2, line, i + 1, indexLine);
		}
		else if (text == "MORE")
		{
			id = Helper.Command.Type.MORE;
			args = this._GetArguments(reference, 2, line, i + 1, indexLine);
		}
		else
		{
			// unknow command
			throw new Exception(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Unknow command symbol: ", line[i]), " at "), indexLine));
		}

		return new Helper.Command(id, args);
	}

	private object[] _GetArguments(Dictionary<string, Helper.Reference> reference, int numArg, List<string> line, int argIndex, int indexLine)
	{
		List<object> res = new List<object>();

		// Needs at least numArg tokens after the command; tokens beyond that count are ignored.
		// Example: MOV with three tokens after it reads the first two.
		if (line.Count < numArg + argIndex)
			throw new Exception(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Need argument: ", numArg), ", but now "), line.Count - argIndex), " at "), indexLine));

		for (int i = argIndex; i < numArg + argIndex; i++)
		{
			Helper.Reference res_ref = this._FindReference(reference, line[i]);

			if (res_ref != null)
			{
				// Named operands become Address values and are read only at run time, so they see
				// the slot's current contents.
				res.Add(new Helper.Address(res_ref));
				continue;
			}

			object res_obj = this._FindObject(reference, line[i]);

			if (res_obj != null)
			{
				// _FindObject uses null to mean "not a literal", so it reports NULL with the
				// string marker, which is turned into a real null here.
				if (res_obj as string == "NULL")
					res.Add(null);
				else
					res.Add(res_obj);

				continue;
			}

			throw new Exception(RuntimeServices.op_Addition("Unknow argument symbol: ", line[i]));
		}

		return res.ToArray();
	}

	private Helper.Reference _FindReference(Dictionary<string, Helper.Reference> reference, string name)
	{
		Helper.Reference res = null;
		// The second lookup lets a name defined with a trailing colon, such as a label LOOP:, be
		// referenced as LOOP.
		if (!reference.TryGetValue(name, out res) && !reference.TryGetValue(RuntimeServices.op_Addition(name, ":"), out res)) return null;
		return res;
	}

	private object _FindObject(Dictionary<string, Helper.Reference> reference, string name)
	{
		int intValue = 0;
		// The integer test runs first, so 5 becomes an int and 1.5 a float. Floats are parsed with
		// the invariant culture, so a dot is always the decimal separator.
		if (int.TryParse(name, out intValue)) return intValue;

		float floatValue = 0;
		if (float.TryParse(name, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out floatValue)) return floatValue;

		// _PrepareText rewraps every quoted token in single quotes, so stripping them here
		// restores the exact text, spaces included.
		if (name[0] == '\'' && name[name.Length - 1] == '\'')
			// Это строка
			return name.Substring(1, name.Length - 2);

		if (name[0] == '[' && name[name.Length - 1] == ']')
		{
			// Такое написание для адресов временно, пока не будет синтаксис адресов
			int address = 0;
			// [12] becomes a local address to entry 12 of the code stream. Entries count only
			// non-empty prepared lines.
			if (name.Length > 2 && int.TryParse(name.Substring(1, name.Length - 2), out address))
				return new Helper.Address(false, address); ;
		}

		if (name.ToUpper() == "NULL") return "NULL";
		if (name.ToUpper() == "TRUE") return true;
		if (name.ToUpper() == "FALSE") return false;

		return null;
	}

	private Helper.PrepareText _PrepareText(string code)
	{
		List<List<string>> res = new List<List<string>>();

		// Semicolons split statements just as newlines do, so several commands can share one
		// source line.
		string[] lines = code.Split(new string[]{"\n",";"}, StringSplitOptions.RemoveEmptyEntries);

		for (int i = 0; i < lines.Length; i++)
		{
			lines[i] = lines[i].Trim();

			if (string.IsNullOrEmpty(lines[i]))
				continue;

			res.Add(new List<string>());

			char[] syntaxChars = " '/".ToCharArray();
			string token = string.Empty;
			char ch;
			bool inString = false;
			List<string> oneLine = new List<string>();

			int n = 0; int nL = lines[i].Length;
			for (; n < nL; n++)
			{

				ch = lines[i][n];

				// Outside a string, a double slash ends the line as a comment, after flushing any
				// pending token.
				if (ch == syntaxChars[2] && !inString && n + 1 < nL && lines[i][n + 1] == syntaxChars[2])
				{
					if (token.Length > 0) oneLine.Add(token);
					break;
				}
				
				// A single quote toggles string mode, and spaces inside a string stay part of the
				// token. Example: PVOICE 'hi there' // x gives the tokens PVOICE and 'hi there'.
				if (ch != syntaxChars[1])
				{
					if (ch == syntaxChars[0] && !inString)
					{
						// разделитель
						if (token.Length > 0)
						{
							oneLine.Add(token);
							token = string.Empty;
						}
						continue;
					}

					token = RuntimeServices.op_Addition(token, ch);

					continue;
				}

				inString = !inString;

				if (!inString)
				{
					oneLine.Add(RuntimeServices.op_Addition(RuntimeServices.op_Addition("'", token), "'"));
					token = string.Empty;
				}
			}

			if (token.Length > 0) oneLine.Add(token);


			string[] line = oneLine.ToArray();

			int j = 0; int nl = line.Length;
			for (; j < nl; j++)
			{
				line[j] = line[j].Trim();

				if (string.IsNullOrEmpty(line[j]))
					continue;

				res[res.Count - 1].Add(line[j]);
			}

			// A line that held only a comment is removed, so it takes no index in the compiled
			// stream.
			if (res[res.Count - 1].Count == 0)
				res.RemoveAt(res.Count - 1);
		}

		return new Helper.PrepareText(res);
	}

	// выделение памяти под глобальные ссылки и создание справочника
	public virtual void SetGlobalReference(List<Helper.EditorReference> reference)
	{
		this._globalReference = new List<object>();
		this._globalReferenceEditor = new List<string>();
		this._globalReferenceDict = new Dictionary<string, Helper.Reference>();

		// Slots 0 to 2 are reserved for ax, bx and cx; editor objects start at 3.
		int address = 3;

		// 0
		this._AddGlobalReference("ax", ((this._ax as UnityEngine.Object) ?? (UnityEngine.Object)RuntimeServices.Coerce(this._ax, typeof(UnityEngine.Object))), 0, this._globalReferenceDict);
		// 1
		this._AddGlobalReference("bx", ((this._bx as UnityEngine.Object) ?? (UnityEngine.Object)RuntimeServices.Coerce(this._bx, typeof(UnityEngine.Object))), 1, this._globalReferenceDict);
		// 2
		this._AddGlobalReference("cx", ((this._cx as UnityEngine.Object) ?? (UnityEngine.Object)RuntimeServices.Coerce(this._cx, typeof(UnityEngine.Object))), 2, this._globalReferenceDict);

		// The ax, bx and cx properties index _globalReference through these fields, so they must
		// match the addresses used above.
		this._axI = 0;
		this._bxI = 1;
		this._cxI = 2;

		// 3 и дальше
		for (int i = 0; i < reference.Count; i++)
			if (!RuntimeServices.EqualityOperator(reference[i], null))
				this._AddGlobalReference(reference[i].n, reference[i].t, address++, this._globalReferenceDict);
	}

	private void _AddGlobalReference(string name, UnityEngine.Object obj, int address, Dictionary<string, Helper.Reference> reference)
	{
		// The value, its name and its dictionary entry are added together, so list position and
		// address stay equal only while addresses are handed out in order starting from 0.
		this._globalReference.Add(obj);
		this._globalReferenceEditor.Add(name);
		this._AddReference(name, address, reference);
	}

	private void _AddReference(string name, int address, Dictionary<string, Helper.Reference> reference)
	{
		reference.Add(name, new Helper.Reference(true, name, address));
	}

	private void _GlobalReference(Dictionary<string, Helper.Reference> reference)
	{
		// Copies every global name into the given dictionary; a name already present there makes
		// Add throw.
		foreach (KeyValuePair<string, Helper.Reference> item in this._globalReferenceDict)
		{
			reference.Add(item.Key, item.Value);
		}
	}

	public virtual Dictionary<string, Helper.Reference> globalReferenceDict
	{
		get
		{
			return this._globalReferenceDict;
		}
	}

	public virtual object[] streamCode
	{
		get
		{
			return this._streamCode;
		}
	}

	public virtual List<object> globalReference
	{
		get
		{
			return this._globalReference;
		}
	}

	public virtual List<string> globalReferenceEditor
	{
		get
		{
			return this._globalReferenceEditor;
		}
	}

	public virtual object ax
	{
		get
		{
			// Register slot 0, where most comparison and query commands store their result.
			return this._globalReference[this._axI];
		}
		set
		{
			this._globalReference[this._axI] = value;
		}
	}

	public virtual object bx
	{
		get
		{
			return this._globalReference[this._bxI];
		}
		set
		{
			this._globalReference[this._bxI] = value;
		}
	}

	public virtual object cx
	{
		get
		{
			return this._globalReference[this._cxI];
		}
		set
		{
			this._globalReference[this._cxI] = value;
		}
	}

	public virtual void _OnDropPrey(MessageOnDropPrey msg)
	{
		// A drop with zero speed is recorded as a put (1) and any other drop as a throw (2), for
		// the PUTITEM and THROWITEM masks.
		if (msg.speed == Vector3.zero)
		{
			this._script_throwItem = 1;
		}
		else
		{
			this._script_throwItem = 2;
		}
	}

}
