/// <summary>
/// Declares shared game enums and small value types: client identifiers, extra document kinds, game
/// states, a sex enum with matching string constants, and a serializable day/month/year value.
/// </summary>
public enum CLIENT_SOLUTION
{
	NONE,
	BRABELIO,
	BELRILIN,
	ELREDOR,
	BRARODOR,
	IXNEZO,
	TALRAFEN,
	CYVELIN,
	ADESLAS,
	SANITAS,
	ASISA,
	DKV,
	AXA,
	FIATC,
	CASER
}
[System.Serializable]
public struct Datevalues
{
	public int day;
	public int month;
	public int year;

	/// <summary>
	/// Day and month are zero-padded to two digits but year is not, so day 3, month 7, year 95
	/// gives "03/07/95".
	/// </summary>
	public override string ToString()
	{
		return day.ToString("00") + "/" + month.ToString("00") + "/" + year;
	}
}
public enum EXTRADOCUMENTS
{
	DNI,
	PASSPORT
}
public enum GAMESTATES
{
	PLAYING,
	PAUSED,
	VICTORY,
	LOOSE,
	NULL
}
public enum SEX
{
	MALE,
	WOMEN
}
public struct Sex
{
	public const string male = "male";

	public const string women = "women";
}
