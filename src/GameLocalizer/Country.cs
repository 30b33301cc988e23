/*
 * Countries the localizer knows about, with Unknown as the zero value so that an unset Country
 * defaults to it.
 */
namespace GameLocalizer {
	public enum Country {
		Unknown,
		USA,
		HongKong,
		Belgium,
		Germany,
		Brazil,
		Russia,
		Spain,
		Thailand,
		Hungary,
		Japan,
		Netherlands,
		Greece,
		Finland,
		Italy,
		LatinAmerica,
		Denmark,
		CzechRepublic,
		Korea,
		Romania,
		Norway,
		Sweden,
		Poland,
		Turkey,
		Australia,
		Taiwan,
		Mexico,
		NewZealand,
		GreatBritain,
		France,
		Portugal,
		India,
		China
	}
}
