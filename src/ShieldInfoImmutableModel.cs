/*
 * Builds one shield description from a parsed row, reading each field at the position of its
 * EntryColumns member, so a row must have at least six fields in the order ShieldSubType, Name,
 * Header, ShortInfo, LongInfo, IconPath.
 */
using jalnemex.strategy.entity;
using jalnemex.strategy.shield;
using UnityEngine;

public class ShieldInfoImmutableModel
{
	private enum EntryColumns{ShieldSubType, Name, Header, ShortInfo, LongInfo, IconPath}
	public string Name;
	public string Header;
	public string ShortInfo;
	public string LongInfo;
    public string IconPath;
	public ShieldStateType ShieldStateType{ get; private set;}

	public ShieldInfoImmutableModel(string[] entry, EnumParser parser)
	{
		ShieldStateType = parser.GetEnumElementFromName<ShieldStateType>(entry[(int)EntryColumns.ShieldSubType]);
        Header = entry[(int)EntryColumns.Header];
        Name = entry[(int)EntryColumns.Name];
        ShortInfo = entry[(int) EntryColumns.ShortInfo];
        LongInfo = entry[(int)EntryColumns.LongInfo];
        IconPath = entry[(int)EntryColumns.IconPath];
    }

}
