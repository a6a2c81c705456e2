/// <summary>
/// Special pack identifiers, numbered from zero in declaration order.
/// </summary>
public enum TypeSpecialPack
{
	SpecialPack01 = 0,
	SpecialPack02,
	SpecialPack03,
	SpecialPack04,
	SpecialPack05,
	SpecialPack06,
	SpecialPack07,
	SpecialPack08,
	SpecialPack09,
	SpecialPack010,
	SpecialPack011,
	SpecialPack012,
}
