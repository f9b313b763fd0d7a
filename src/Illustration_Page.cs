/// <summary>
/// Pairs a page's story text with an illustration string, both empty by default.
/// </summary>
public class Illustration_Page
{
	public string storyText = string.Empty;
	public string illustration = string.Empty;
}
