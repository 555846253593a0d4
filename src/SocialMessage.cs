/// <summary>
/// Bundles a social post's title, body, picture URL, link text and extra parameter as private
/// strings.
/// </summary>
public class SocialMessage
{
	string title;
	string body;
	string pictureUrl;
	string linktext;
	string param;
}
