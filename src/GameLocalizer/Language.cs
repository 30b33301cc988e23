/*
 * Languages the localizer can use; Unknown is the zero default, and Base comes last, after all the
 * named languages.
 */
namespace GameLocalizer {
	public enum Language {
		Unknown,
		Chinese,
		Dutch,
		English,
		French,
		German,
		Portuguese,
		Russian,
		Spanish,
		Thai,
		Hungarian,
		Japanese,
		Greek,
		Finnish,
		Italian,
		Danish,
		Czech,
		Korean,
		Romanian,
		Norwegian,
		Swedish,
		Polish,
		Turkish,
		Galician,

		Base
	}
}
