namespace GameLocalizer {
	/// <summary>
	/// A language as spoken in a country; its translations are kept under "Language_Country".
	/// </summary>
	public class Locale {
		public Language language;
		public Country country;

		public string Name {
			get { return language + "_" + country; }
		}
	}
}
