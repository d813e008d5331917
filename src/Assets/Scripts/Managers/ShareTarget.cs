/// <summary>
/// Five share targets, mail and four social networks; Mail is value 0.
/// </summary>
public enum ShareTarget
{
	Mail, Facebook, Twitter, Vkontakte, Odnoklassniki
}
