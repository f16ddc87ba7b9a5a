/*
 * Attribute marking a console command; the constructor lowercases the given name before storing
 * it.
 */
using System;
public class CommandConsole : Attribute
{
	public CommandConsole(string name)
	{
		this.name = name.ToLower();
	}

	public string name = string.Empty;
	public string alias;
	public bool isQuick;
	public string[] quickParam;
	public string description;
	public bool isSaveKey;
}
