/// <summary>
/// Finds the TranslationManager on the same object and looks up a key, returning the key itself
/// when there is no manager.
/// </summary>
public static class ITranslatableExtension
{
	public static TranslationManager Translation(this ITranslatable translatable)
	{
		return translatable.GetComponent<TranslationManager>();
	}

	public static string Translation(this ITranslatable translatable, string key)
	{
		var translation = translatable.Translation();
		return translation != null ? translation[key] : key;
	}
}
