// Stand-in for the program's hidden string routine StringDecoder.DecodeBase64Text: it decodes nothing and
// returns the same placeholder text for any argument.

internal class StringDecoder
{
	internal static string DecodeBase64Text(string q)
	{
		return "hidden";
	}
}
