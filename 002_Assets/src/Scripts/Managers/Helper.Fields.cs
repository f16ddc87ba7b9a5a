using System;
using System.Collections.Generic;
using UnityEngine;

// The field half of Helper (Helper.cs holds the methods): the Inspector script and its named
// references, the compiled stream, the registers, and the nested data classes' fields.
public partial class Helper
{
	partial class Command
	{
		// the order is fixed: _runtimeCommands is indexed by (int)id, index 0 is null
		public enum Type
		{
			JMP = 1,
			MOV = 2,
			NULLIT = 3,
			COLLAPSE = 4,
			FIND = 5,
			IF = 6,
			IFNOT = 7,
			IS = 8,
			LESS = 9,
			MORE = 10,
			ISNOT = 11,
			NOT = 12,
			MATH = 13,
			ISNULL = 14,
			ADDARROW = 15,
			REMARROW = 16,
			SETARROW = 17,
			GETCATCH = 18,
			WPVOICE = 19,
			PVOICE = 20,
			GETCONTROL = 21,
			WAITLOADING = 22,
			IFM = 23,
			IFMNOT = 24,
			DIST = 25
		}

		/// <summary>
		/// Used as the index into _runtimeCommands.
		/// </summary>
		public Helper.Command.Type id;
		public object[] args;
	}

	partial class Address
	{
		/// <summary>
		/// When true, index addresses _globalReference. Otherwise it addresses a line of
		/// _streamCode.
		/// </summary>
		public bool global;
		public int index;
	}

	public partial class Reference
	{
		public bool global;
		public string name;
		public int index;
	}

	partial class PrepareText
	{
		private List<List<string>> _data;
	}

	public partial class EditorReference
	{
		public string n;
		public UnityEngine.Object t;
	}

	public List<Helper.EditorReference> referEditor;
	public string originalCodeEditor;
	/// <summary>
	/// Frames between script passes. The constructor sets 2.
	/// </summary>
	public int gapUpdate;

	private int _gapUpdateNow;
	private List<object> _globalReference;
	private List<string> _globalReferenceEditor;
	private Dictionary<string, Helper.Reference> _globalReferenceDict;
	private List<Action<object[]>> _runtimeCommands;
	private object[] _streamCode;
	private int _activeIndex;
	private int _timeCompile;

	private object _ax;
	private object _bx;
	private object _cx;
	private int _axI;
	private int _bxI;
	private int _cxI;

	// 0 nothing, 1 put down, 2 thrown (set by _OnDropPrey, read and cleared by IFM PUTITEM/THROWITEM)
	private int _script_throwItem;

	// the global names (ax, bx, cx, referEditor's names) and every label "NAME:" that leads a line,
	// addressing that line of the stream
	private Dictionary<string, Helper.Reference> _CollectReference(Helper.PrepareText prepareText)
	{
		Dictionary<string, Helper.Reference> reference = new Dictionary<string, Helper.Reference>();
		// Globals go in first. Label keys keep their colon, so they never collide with a global
		// name.
		if (this._globalReferenceDict != null) this._GlobalReference(reference);

		for (int i = 0; i < prepareText.GetLineCount(); i++)
		{
			for (int j = 0; j < prepareText.GetSymbolCount(i); j++)
			{
				string symbol = prepareText.GetSymbol(i, j);
				// Labels are only the leading tokens that end in ':' and are not strings. Scanning
				// a line stops at the first other token.
				if (symbol.Length < 2 || symbol[0] == '\'' || symbol[symbol.Length - 1] != ':') break;
				// A repeated label keeps its first line. The line index equals the stream index,
				// since _TranslateCode emits one entry per line.
				if (!reference.ContainsKey(symbol)) reference.Add(symbol, new Helper.Reference(false, symbol, i));
			}
		}

		return reference;
	}
}
