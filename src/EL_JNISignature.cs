/*
 * Builds JNI type descriptor strings by composing primitive codes with format templates, so nested
 * calls such as Array(Class(name)) give array and object descriptors.
 */
using UnityEngine;

public class EL_JNISignature
{
	public const string VOID	= "V";
	public const string BOOL	= "Z";
	public const string BYTE	= "B";
	public const string CHAR	= "C";
	public const string SHORT	= "S";
	public const string INT		= "I";
	public const string LONG	= "J";
	public const string FLOAT	= "F";
	public const string DOUBLE	= "D";
	public const string STRING	= "Ljava/lang/String;";
	
	private const string CLASS = "L{0};";
	private const string ARRAY = "[{0}";
	private const string FUNCTION = "({0}){1}";
	
	public static string Class(string iClassName)
	{
		return string.Format(CLASS, iClassName);
	}
	
	public static string Array(string iSignature)
	{
		return string.Format(ARRAY, iSignature);
	}
	
	/// <summary>
	/// Arguments are joined with no separator: Function(VOID, INT, STRING) yields
	/// "(ILjava/lang/String;)V", and with no arguments it gives "()V".
	/// </summary>
	public static string Function(string iReturn, params string[] iArguments)
	{
		string aArguments = string.Empty;
		
		for (int i = 0 ; i < iArguments.Length ; i++) {
			aArguments += iArguments[i];
		}
		
		return string.Format(FUNCTION, aArguments, iReturn);
	}
}
