/*
 * Describes an on-screen keyboard layout as jagged rows of characters, queried by row and column.
 * Ordinary cells hold the character they type. Backspace, Space and Return are stored as their
 * Unity KeyCode values cast to char, and they are given display names through _keyAlias. Cells
 * holding (char)1 are reported by both IsSpecial and IsDouble. Rows have different lengths (10,
 * 10, 10, 7, 7), so GetColLength must be asked for each row.
 */
using UnityEngine;
using System.Collections.Generic;

internal class KeyboardKeys
{
	public char[][] _keys;
    public Dictionary<KeyCode, string> _keyAlias;
	
    public KeyboardKeys()
	{
		_keys = new char[][]
		{
			new char[]{'1', '2', '3', '4', '5', '6', '7', '8', '9', '0'},
			new char[]{'Q', 'W', 'E', 'R', 'T', 'Y', 'U', 'I', 'O', 'P'},
			new char[]{'A', 'S', 'D', 'F', 'G', 'H', 'J', 'K', 'L', '.'},
			new char[]{'Z', 'X', 'C', 'V', 'B', 'N', 'M'},
			new char[]{(char)1, (char)KeyCode.Backspace, (char)1, (char)1, (char)KeyCode.Space, (char)1, (char)KeyCode.Return},
		};
        _keyAlias = new Dictionary<KeyCode, string>();
        _keyAlias.Add(KeyCode.Backspace, "Back");
        _keyAlias.Add(KeyCode.Return, "Enter");
        _keyAlias.Add(KeyCode.Space, "Space");
	}

    /// <summary>
    /// True for codes 0 to 2. Digits, letters, '.' and the three stored KeyCodes (Backspace 8,
    /// Return 13, Space 32) are all above 2, so they return false. Row and column are not
    /// range-checked, and out-of-range values throw.
    /// </summary>
    public bool IsSpecial(int row, int col)
    {
        if (_keys[row][col] > 2) return false;
        return true;
    }
    public bool IsDouble(int row, int col)
    {
        if (_keys[row][col] == 1) return true;
        return false;
    }
    public string GetName(int row, int col)
    {
        string alias;
        // The stored char is cast back to KeyCode for the lookup. Only the three aliased codes
        // match, so a letter such as 'Q' falls through and is shown as itself.
        if (_keyAlias.TryGetValue((KeyCode)_keys[row][col], out alias)) return alias;
        return _keys[row][col].ToString();
    }
    public char GetCode(int row, int col)
    {
        return _keys[row][col];
    }
    public int GetRowLength()
    {
        return _keys.Length;
    }
    public int GetColLength(int row)
    {
        return _keys[row].Length;
    }
}
