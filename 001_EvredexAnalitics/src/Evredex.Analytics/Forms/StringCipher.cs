// Stand-in for the program's hidden string routine StringCipher.DecipherThisString: it decodes nothing and
// returns the same placeholder text for any argument.

internal class StringCipher
{
	internal static string DecipherThisString(string q)
	{
		return "hidden";
	}
}
