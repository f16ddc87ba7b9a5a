using System;

// Marks a field of a language or phrase info that Localization fills from the language file (key = field name).
[AttributeUsage(AttributeTargets.Field)]
public class ParseAttribute : Attribute
{
}
