// the Languages.xml group that a SwitchLanguageUI text is read from
public enum group
{
	Menu,
	Achievements,
	Misc
}
